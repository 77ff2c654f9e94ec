using UnityEngine;

/// <summary>
/// Holds only a death flag; other components set and read it.
/// </summary>
public class PlayerDie : MonoBehaviour
{
    /// <summary>
    /// Public so Unity serializes it; starts false each play.
    /// </summary>
    public bool dead = false;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
