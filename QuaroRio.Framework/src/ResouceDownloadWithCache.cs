/*
 * Loads a remote file through the app's temporary cache as a coroutine. It hands the caller a
 * cache path and, after a download, the finished WWW request. The cache file name is the hash code
 * of the version number joined to the url, with an extension chosen by caching type. A cached file
 * is reused only when version is above zero. Otherwise the url is fetched, progress is reported
 * every frame, and the result is written to the cache when version is zero or more.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace QuaroRio
{
    public class ResouceDownloadWithCache : SingletonMono<ResouceDownloadWithCache>
    {
        private string GetHashString(CachingType cachingType, string key)
        {
            // AUDIO gives .mp3, VIDEO gives .mp4 and TEXTURE gives .jpg; every other type gets the
            // bare hash with no extension.
            if (cachingType == CachingType.AUDIO)
            {
                return key.GetHashCode().ToString() + ".mp3";
            }
            else if (cachingType == CachingType.VIDEO)
            {
                return key.GetHashCode().ToString() + ".mp4";
            }

            else if (cachingType != CachingType.TEXTURE)
            {
                return key.GetHashCode().ToString() + "";
            }

            return key.GetHashCode().ToString() + ".jpg";
        }

        /// <summary> Main Functionality - Loads from url, cachepath, or downloads then stores in cachepath. </summary>
        public IEnumerator CoroutineLoadFromCacheOrDownload(string url, int version, CachingType cachingType, Action<float> progress, Action<WWW, string> callBack)
        {
            bool loadedFromCache = false;
            // Version 3 and url u give the key "3" + u, so a new version number produces a
            // different file name and skips the old cache entry.
            var cachePath = Application.temporaryCachePath + "/" + GetHashString(cachingType, version + url);

            // On a cache hit, the callback gets a null WWW and the path, and no request is made.
            if (version > 0 && File.Exists(cachePath))
            {
                progress?.Invoke(1);
                loadedFromCache = true;
                if (callBack != null) callBack(null, cachePath);
            }

            if (loadedFromCache == false)
            {
                using (var www = new WWW(url))
                {
                    while (!www.isDone)
                    {
                        if (progress != null) progress(www.progress);
                        yield return null;
                    }

                    yield return www;

                    // On failure, the callback receives null and an empty string instead of a
                    // path, and nothing is written to the cache.
                    if (www.error != null)
                    {
                        Debug.Log("Error downloading file :: " + www.error);
                        if (callBack != null) callBack(null, string.Empty);
                    }
                    else
                    {
                        // Version 0 never reads the cache but still writes to it. A negative
                        // version neither reads nor writes, yet the callback below still receives
                        // the cache path that was never written.
                        if (version >= 0)
                        {
                            switch (cachingType)
                            {
                                case CachingType.TEXTURE:
                                    using (FileStream fileStream = File.Open(cachePath, FileMode.Create))
                                    {
                                        new BinaryWriter(fileStream).Write(www.bytes);
                                        fileStream.Close();
                                    }
                                    break;

                                // Text assets are stored as the decoded text rather than as raw
                                // bytes.
                                case CachingType.TEXTASSET:
                                    using (FileStream fileStream = File.Open(cachePath, FileMode.Create))
                                    using (StreamWriter streamWriter = new StreamWriter(fileStream))
                                    {
                                        streamWriter.Write(www.text);
                                        streamWriter.Close();
                                        fileStream.Close();
                                    }
                                    break;

                                case CachingType.VIDEO:
                                    using (FileStream fileStream = File.Open(cachePath, FileMode.Create))
                                    {
                                        new BinaryWriter(fileStream).Write(www.bytes);
                                        fileStream.Close();
                                    }
                                    break;

                                case CachingType.AUDIO:
                                case CachingType.SPECIFIC:
                                    using (FileStream fileStream = File.Open(cachePath, FileMode.Create))
                                    {
                                        new BinaryWriter(fileStream).Write(www.bytes);
                                        fileStream.Close();
                                    }
                                    break;

                                // Any type outside the listed cases throws here, after a
                                // successful download and before any callback runs.
                                default:
                                    throw new Exception("Trying to save unknown file type.");
                            }
                        }

                        if (progress != null) progress(1);
                        // The WWW is disposed when the using block ends, so the callback has to
                        // use its data before it returns.
                        if (callBack != null) callBack(www, cachePath);
                    }
                }
            }
        }
    }
}
