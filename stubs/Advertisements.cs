// Stand-in for Unity Ads (UnityEngine.Advertisements): always ready, shows nothing, answers on the next frame.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public System.Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        struct PendingShow
        {
            internal int frame;
            internal ShowResult result;
            internal ShowOptions options;
        }

        static readonly List<PendingShow> pending = new List<PendingShow>();

        /// <summary>Stand-in only: the result the next Show answers with (then back to Finished).</summary>
        public static ShowResult NextShowResult { get; set; } = ShowResult.Finished;

        public static bool isInitialized { get; private set; }

        /// <summary>True from Show until its result is answered.</summary>
        public static bool isShowing
        {
            get { return pending.Count > 0; }
        }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady()
        {
            return true;
        }

        public static bool IsReady(string placementId)
        {
            return true;
        }

        /// <summary>Plays no ad: options.resultCallback gets the result during the next frame, never inside Show.</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            pending.Add(new PendingShow { frame = Time.frameCount, result = NextShowResult, options = options });
            NextShowResult = ShowResult.Finished;
        }

        /// <summary>Called once per frame by Engine.Frame: answers the shows made before this frame.</summary>
        internal static void AnswerPending()
        {
            foreach (PendingShow show in pending.ToArray())
            {
                if (show.frame >= Time.frameCount)
                {
                    continue;
                }
                pending.Remove(show);
                System.Action<ShowResult> callback = show.options?.resultCallback;
                if (callback != null)
                {
                    try
                    {
                        callback(show.result);
                    }
                    catch (System.Exception e)
                    {
                        Engine.LogException(e, null, "ad callback");
                    }
                }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            isInitialized = false;
            NextShowResult = ShowResult.Finished;
        }
    }
}
