// Stand-in for the Google Mobile Ads Unity plugin: a hidden helper object that runs ad callbacks one frame later.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    internal class AdFrameRunner : MonoBehaviour
    {
        private static AdFrameRunner sRunner;

        private List<KeyValuePair<int, Action>> m_pending = new List<KeyValuePair<int, Action>>();

        // Runs the action in a frame after the current one. The helper object is made again after a
        // host reset has destroyed it (pending callbacks go with it).
        public static void NextFrame(Action action)
        {
            if (sRunner == null)
            {
                GameObject obj = new GameObject("[AdMob]");
                sRunner = obj.AddComponent<AdFrameRunner>();
            }
            sRunner.m_pending.Add(new KeyValuePair<int, Action>(Time.frameCount, action));
        }

        void Update()
        {
            List<KeyValuePair<int, Action>> due = m_pending.FindAll(p => p.Key < Time.frameCount);
            m_pending.RemoveAll(p => p.Key < Time.frameCount);
            foreach (KeyValuePair<int, Action> p in due)
            {
                p.Value();
            }
        }
    }
}
