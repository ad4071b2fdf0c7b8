/*
 * Fetches text, images and video files over HTTP with Unity's WWW inside coroutines started on
 * this MonoBehaviour, so each result reaches the caller's callback frames later rather than on
 * return. All three public methods go through loadFileFromURL, which gives no callback at all for
 * an empty url. Videos are saved under persistentDataPath and reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LormeTix.CrossPromotion
{
    public class Loader : MonoBehaviour
    {
        //parse text from url
        public void GetText(string url, System.Action<string> callback)
        {
            StartCoroutine(loadFileFromURL(url, (x) =>
            {
                if (callback != null)
                    callback(x.text);
            }));
        }

        //parse image from url
        public void GetImage(string url, System.Action<Texture2D> callback)
        {
            // A 1x1 placeholder that LoadImageIntoTexture resizes to the downloaded image.
            Texture2D tex = new Texture2D(1, 1);
            StartCoroutine(loadFileFromURL(url, (x) =>
            {
                x.LoadImageIntoTexture(tex);
                if (callback != null)
                    callback(tex);
            }
            ));
        }

        //get video
        public void GetVideo(string url, System.Action<string> callback)
        {
            // split url to get the file name
            string[] splited = url.Split('/');
            // Only the last path segment names the cache file. For example, a url ending in
            // /clip.mp4 is stored as persistentDataPath/clip.mp4, so two urls ending in the same
            // name share one file.
            string filename = splited[splited.Length - 1];

            string fileurl = Application.persistentDataPath + "/" + filename;

            if (System.IO.File.Exists(fileurl))
            {
                if (callback != null)
                    callback(fileurl);
            }
            else
            {
                StartCoroutine(loadFileFromURL(url, (x) =>
                {
                    // On an error or an empty body, nothing is written and the callback is never
                    // called.
                    if (!string.IsNullOrEmpty(x.error) || x.bytes.Length == 0)
                        return;
                    System.IO.File.WriteAllBytes(fileurl, x.bytes);

                    if (callback != null)
                        callback(fileurl);
                }));
            }

        }

        // global loading function
        private IEnumerator loadFileFromURL(string url, System.Action<WWW> callback)
        {
            if (!string.IsNullOrEmpty(url))
            {
                using (WWW www = new WWW(url))
                {
                    Debug.Log("Loading: " + url);
                    yield return www;
                    if (www.isDone && www != null)
                    {
                        callback(www);
                    }
                }
            }
        }
    }
}
