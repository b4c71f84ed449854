/*
 * Serializable classes for Unity JSON: SongList wraps a data array of SongInfo records, each
 * holding one song's id, name, path, timing, value and unlock type.
 */
namespace QuaroRio.Application
{
    using UnityEngine;
    using Beebyte.Obfuscator;

    /*
        Convert Unity JSON props
    */
    [System.Serializable, Skip]
    public class SongList
    {
        public SongInfo[] data;
    }

    [System.Serializable, Skip]
    public class SongInfo
    {
        public int ID;
        public string Name;
        public string Path;
        public int BMP;
        public float Starttime;
        public int Duration;
        public int Value;
        public string UnlockType;
    }
}
