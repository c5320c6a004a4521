/*
 * Downloads shield data from URLs through a hidden MonoBehaviour that is created on first use.
 * Async requests are queued, and Update starts them one at a time, guarded by the processing flag.
 * Each one finishes in a coroutine that hands the downloaded bytes to the requesting factory's
 * player or world callback. The sync path instead blocks until its download is done and steps its
 * coroutine by hand to collect the bytes.
 */
using Kingdoms.Unity.Helper;
using System.Collections.Generic;
using UnityEngine;

namespace Stronghold.ShieldClient
{
    public class ShieldBehaviour : MonoBehaviour
    {
        private static ShieldBehaviour instance = null;
        /// <summary>
        /// True while an async download is running; Update starts the next queued request only when
        /// this is false.
        /// </summary>
        private bool processing = false;
        private WorldShieldRequestInfo currentRequest;
        private Queue<WorldShieldRequestInfo> requestQueue = new Queue<WorldShieldRequestInfo>();
        private byte[] syncResult;

        public ShieldBehaviour()
        {
        }

        public static ShieldBehaviour Instance
        {
            get
            {
                if (instance == null)
                {
                    // The host GameObject is created on first use, so Instance must first be
                    // touched from Unity's main thread.
                    GameObject instanceObject = new GameObject("ShieldLoader");
                    instance = instanceObject.AddComponent<ShieldBehaviour>();
                }
                return instance;
            }
        }

        public static void RequestWorldShieldsAsync(WorldShieldRequestInfo info)
        {
            Instance.requestQueue.Enqueue(info);
        }

        /// <summary>
        /// Blocks the calling thread in a busy loop until the download finishes, then returns the
        /// bytes, or null on an error.
        /// </summary>
        public static byte[] RequestWorldShieldsSync(string url)
        {
            WWW www = new WWW(url);
            while (!www.isDone) { }
            // Reset first, so a failed download returns null instead of an earlier result.
            Instance.syncResult = null;
            // The coroutine is stepped by hand instead of by Unity: the first MoveNext stops at
            // the yield, and the second runs the rest and sets syncResult.
            System.Collections.IEnumerator routine = Instance.processSync(www);
            while (routine.MoveNext()) { }
            return Instance.syncResult;
        }

        private System.Collections.IEnumerator processSync(WWW www)
        {
            yield return www;
            if (www.error == null)
            {
                this.processing = false;
                this.syncResult = www.bytes;
            }
            else
            {
                LogHelper.Log(LogHelper.LogLevel.Error, "World shield sync download error: " + www.error + " url: " + www.url);
            }
        }

        private System.Collections.IEnumerator processCurrentRequest(WWW www)
        {
            yield return www;
            if (www.isDone)
            {
                if (www.error == null)
                {
                    this.processing = false;
                    // The player flag picks which factory callback gets the bytes.
                    if (currentRequest.player)
                    {
                        currentRequest.callingFactory.RespPlayerCallbackUnity(currentRequest, www.bytes);
                    }
                    else
                    {
                        currentRequest.callingFactory.RespWorldCallbackUnity(currentRequest, www.bytes);
                    }
                }
                else
                {
                    // On an error no callback is made; the request is only logged and then
                    // dropped.
                    if (currentRequest.player)
                        Debug.LogError("PLAYER Shield async download error: " + www.error + " url: " + www.url);
                    else
                        Debug.LogError("WORLD Shield async download error: " + www.error + " url: " + www.url);

                    this.processing = false;
                }
            }
        }

        public void Start()
        {
        }

        public void Update()
        {
            // At most one request starts per frame, and none starts while another is running.
            if (!this.processing && this.requestQueue.Count > 0)
            {
                this.processing = true;
                this.currentRequest = this.requestQueue.Dequeue();
                WWW www = new WWW(this.currentRequest.URL);
                StartCoroutine(processCurrentRequest(www));
            }
        }
    }
}
