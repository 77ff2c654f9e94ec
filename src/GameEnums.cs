/// <summary>
/// Scenes and views the game moves between; CSData.currScene holds the current one.
/// </summary>
public enum SceneName
{
	INTRO,		//--01_logo--
	TITLE,		//--02_title--
	OPENING,	//--03_opening, title menu view--
	MAP,		//--03_opening, stage map view--
	GAME,		//--04_game--
	MAP_STORE,	//--07_map_editor, shared map list--
	MAP_EDIT,	//--07_map_editor, editor--
	MAP_SHARE,	//--07_map_editor, playing a shared map--
	AD			//--no scene; makes the first check see a change--
}

/// <summary>
/// How the current stage is played. CLEAR is read where NORMAL is set, so both are 0.
/// </summary>
public enum GameMode
{
	NORMAL = 0,
	CLEAR = 0,
	CHALLENGE,
	MAP_EDIT,
	MAP_EDIT_PLAY,
	SHARE_PLAY
}

public enum GameState
{
	Init,
	Playing,
	GameOver
}

/// <summary>
/// The palette choice of the map editor. The names are the child names of an editor cell;
/// Eraser, the first, matches none, so the pointer paints nothing before a palette press.
/// </summary>
public enum MapEditBlockState
{
	Eraser,
	Player,
	Goal,
	Coin,
	BlockF,
	BlockN,
	Block2J,
	BlockFJ,
	BlockLJ,
	BlockRJ,
	BlockUT,
	BlockDT,
	BlockRT,
	BlockLT,
	BlockSPB,
	BloodA
}
