using System;
using System.IO;
using UnityEngine;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Runtime.Serialization;


/// <summary>
/// Marked Serializable, it holds the x, y, z of a Vector3 as plain floats. Implicit conversions
/// both ways let it stand in for a Vector3.
/// </summary>
[Serializable]
public struct SerializableVector3
{
    /// <summary>
    /// x component of the vector.
    /// </summary>
    public float x;
    /// <summary>
    /// y component of the vector.
    /// </summary>
    public float y;
    /// <summary>
    /// z component of the vector.
    /// </summary>
    public float z;
    /// <summary>
    /// Constructor of the class.
    /// </summary>
    /// <param name="rX">
    /// A <see cref="System.Single"/> - x component of the vector.
    /// </param>
    /// <param name="rY">
    /// A <see cref="System.Single"/> - y component of the vector.
    /// </param>
    /// <param name="rZ">
    /// A <see cref="System.Single"/> - z component of the vector.
    /// </param>
    public SerializableVector3(float rX, float rY, float rZ)
    {
        x = rX;
        y = rY;
        z = rZ;
    }
    /// <summary>
    /// Returns a string representation of the object.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents the Vector3.
    /// </returns>
    public override string ToString()
    {
        return String.Format("[{0}, {1}, {2}]", x, y, z);
    }
    /// <summary>
    /// Automatic conversion from SerializableVector3 to Vector3.
    /// </summary>
    /// <param name="rValue">
    /// A <see cref="SerializableVector3"/>
    /// </param>
    /// <returns>
    /// A <see cref="Vector3"/>
    /// </returns>
    public static implicit operator Vector3(SerializableVector3 rValue)
    {
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }
    /// <summary>
    /// Automatic conversion from Vector3 to SerializableVector3.
    /// </summary>
    /// <param name="rValue">
    /// A <see cref="Vector3"/>
    /// </param>
    /// <returns>
    /// A <see cref="SerializableVector3"/>
    /// </returns>
    public static implicit operator SerializableVector3(Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}

/// <summary>
/// Custom surrogate used to serialize and deserialize a Vector3
/// </summary>
sealed class Vector3SerializationSurrogate : ISerializationSurrogate
{
    // Method called to serialize a Vector3 object
    public void GetObjectData(System.Object obj,
                              SerializationInfo info, StreamingContext context)
    {
        // The keys x, y and z must match the names SetObjectData reads back.
        Vector3 v3 = (Vector3)obj;
        info.AddValue("x", v3.x);
        info.AddValue("y", v3.y);
        info.AddValue("z", v3.z);
        Debug.Log(v3);
    }

    // Method called to deserialize a Vector3 object
    public System.Object
        SetObjectData(System.Object obj, SerializationInfo info,
                      StreamingContext context, ISurrogateSelector selector)
    {
        // Vector3 is a struct, so this unboxes a copy. The edited copy must be returned, or the
        // read values are lost.
        Vector3 v3 = (Vector3)obj;
        v3.x = (float)info.GetValue("x", typeof(float));
        v3.y = (float)info.GetValue("y", typeof(float));
        v3.z = (float)info.GetValue("z", typeof(float));
        obj = v3;
        return obj;
    }
}

/// <summary>
/// Block is always allocated 24 by 16, the same grid of Stage/BlockIIJJ cells that csCustomMapItem
/// walks.
/// </summary>
[Serializable]
public class CustomMapItem
{
    public string MapID;
    public string MapName;
    public int Rating;
    public int PlayCount;
    public int RatingCount;
    public int LikeCount;
    public Vector3 PlayerPos;
    public Vector3 GoalPos;
    public string[,] Block;
    public string Creator;
    public string MakeDate;
    public int Score;

    public CustomMapItem()
    {
        Block = new string[CSData.MAX_WIDTH, CSData.MAX_HEIGHT];
    }

    /// <summary>
    /// Parses an '&amp;'-separated record
    /// MapID&amp;MapName&amp;Creator&amp;LikeCount&amp;PlayCount&amp;MakeDate, e.g.
    /// "m1&amp;Level&amp;user&amp;12&amp;340&amp;d" gives LikeCount 12 and PlayCount 340. Fewer
    /// than six fields throws IndexOutOfRangeException, and non-numeric counts throw
    /// FormatException. Positions, Rating and Score keep their defaults, and every Block cell stays
    /// null.
    /// </summary>
    public CustomMapItem(string data)
    {
        string[] items = data.Split('&');

        MapID = items[0];
        MapName = items[1];
        Creator = items[2];
        LikeCount = int.Parse(items[3]);
        PlayCount = int.Parse(items[4]);
        MakeDate = items[5];
        Block = new string[CSData.MAX_WIDTH, CSData.MAX_HEIGHT];
    }
}

/// <summary>
/// Flat copy of CustomMapItem with each Vector3 split into three floats. It is the object
/// SecurityPlayerPrefs stores under "SerializableCustomMapItem".
/// </summary>
[Serializable]
public class SerializableCustomMapItem
{
    public string MapID;
    public string MapName;
    public int Rating;
    public int PlayCount;
    public int LikeCount;
    public int RatingCount;
    public float PlayerPosX;
    public float PlayerPosY;
    public float PlayerPosZ;
    public float GoalPosX;
    public float GoalPosY;
    public float GoalPosZ;
    public string[,] Block;
    public string Creator;
    public string MakeDate;
    public int Score;

    public SerializableCustomMapItem()
    {
    }

    /// <summary>
    /// Reads from the argument, not from this instance; Load passes the same object. Block is
    /// assigned by reference, so both objects share one array.
    /// </summary>
    public CustomMapItem ToNomalObject(SerializableCustomMapItem item)
    {
        return new CustomMapItem
        {
            MapID = item.MapID,
            MapName = item.MapName,
            Rating = item.Rating,
            PlayCount = item.PlayCount,
            LikeCount = item.LikeCount,
            RatingCount = item.RatingCount,
            PlayerPos = new Vector3(item.PlayerPosX, item.PlayerPosY, item.PlayerPosZ),
            GoalPos = new Vector3(item.GoalPosX, item.GoalPosY, item.GoalPosZ),
            Block = item.Block,
            Creator = item.Creator,
            MakeDate = item.MakeDate
        };
    }

    /// <summary>
    /// Block is shared with item here too, not copied.
    /// </summary>
    public void ToSerializableObject(CustomMapItem item)
    {
        MapID = item.MapID;
        MapName = item.MapName;
        Rating = item.Rating;
        PlayCount = item.PlayCount;
        RatingCount = item.RatingCount;
        LikeCount = item.LikeCount;
        PlayerPosX = item.PlayerPos.x;
        PlayerPosY = item.PlayerPos.y;
        PlayerPosZ = item.PlayerPos.z;
        GoalPosX = item.GoalPos.x;
        GoalPosY = item.GoalPos.y;
        GoalPosZ = item.GoalPos.z;
        Block = item.Block;
        Creator = item.Creator;
        MakeDate = item.MakeDate;
    }
}

[Serializable]
public class csCustomMap : MonoBehaviour
{
	public List<CustomMapItem> customMapItemList = new List<CustomMapItem>();

	private static string path = pathForDocumentsFile("CustomMapInfo.dat");

	/// <summary>
	/// Only CSData.selectedCustomMapItem is kept, under one key, so each Save replaces the previous
	/// one.
	/// </summary>
	public static void Save()
	{
        SerializableCustomMapItem item = new SerializableCustomMapItem();
        item.ToSerializableObject(CSData.selectedCustomMapItem);

        SecurityPlayerPrefs.Save("SerializableCustomMapItem", item);
    }

    /// <summary>
    /// Replaces CSData.selectedCustomMapItem with the stored copy. IsExist tells whether the key is
    /// there.
    /// </summary>
    public static void Load()
    {
        SerializableCustomMapItem item = new SerializableCustomMapItem();
        item = SecurityPlayerPrefs.Load<SerializableCustomMapItem>("SerializableCustomMapItem");
        CSData.selectedCustomMapItem = item.ToNomalObject(item);
    }

    public static bool IsExist()
    {
        bool value = false;
        if(SecurityPlayerPrefs.HasKey("SerializableCustomMapItem"))
        {
            value = true;
        }
        return value;
    }

    /// <summary>
    /// iOS: drops the last five characters of dataPath, then the last path segment, then adds
    /// Documents. E.g. "/a/b/App.app/Data" becomes "/a/b/App.app", then "/a/b", giving
    /// "/a/b/Documents/CustomMapInfo.dat".
    /// </summary>
    private static string pathForDocumentsFile(string filename)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            string path = Application.dataPath.Substring(0, Application.dataPath.Length-5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if(Application.platform == RuntimePlatform.Android)
        {
            // Android: the file sits in the parent of persistentDataPath, e.g. "/x/y/files" gives
            // "/x/y/CustomMapInfo.dat".
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            string path = "c:/Log/";
            // "c:/Log/" cut at its last '/' gives "c:/Log", so the file lands inside that folder.
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }
}  
