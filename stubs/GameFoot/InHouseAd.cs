// Stand-in for the GameFoot in-house ads SDK (GameFoot.Ad.InHouseAd). No ad server is reachable
// here: a request is logged and counted for the host to read.
using UnityEngine;

namespace GameFoot.Ad
{
    public class InHouseAd
    {
        private static readonly InHouseAd s_Instance = new InHouseAd();

        public static InHouseAd Instance
        {
            get { return s_Instance; }
        }

        public static int RequestCount;

        public void SendAdRequest()
        {
            RequestCount++;
            Debug.Log("InHouseAd: ad request #" + RequestCount);
        }
    }
}
