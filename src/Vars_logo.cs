/// <summary>
/// The sound source the logo plays from: the one soundSource.Awake puts in Vars.
/// </summary>
class Vars_logo : Vars {
}
