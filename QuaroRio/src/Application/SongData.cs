/*
 * Serializable song record with id, title, url, file name, timing and unlock type. bpm starts at
 * 100 and duration at 97 unless overwritten.
 */
namespace QuaroRio.Application
{
    using UnityEngine;
    using Beebyte.Obfuscator;

    [System.Serializable, Skip]
    public class SongData
    {
        public int id;
        public string title;
        public string url;
        public string filename;
        public float bpm = 100;
        public float duration = 97.000f;
        public float start;
        public string unlockType;
    }
}
