using UnityEngine;

namespace ZENVOVIK{
	public class offersPressed : MonoBehaviour {

		// Use this for initialization
		void Start () {
		
		}

		public void okayPressed()
		{
		}
	}
}
