/*
 * Calls ShowFirstVideo from Start and once more on the first Update, after which the flag stays
 * false.
 */
using UnityEngine;

namespace ZENVOVIK{
	public class ShowAds : MonoBehaviour {

	    private  bool showFirstVideo=true;

		// Use this for initialization
		void  Start (){
			ShowFirstVideo();
		}
		
		void  ShowFirstVideo(){	
		}

		void Update(){
			if(showFirstVideo ){			
				showFirstVideo=false;
				ShowFirstVideo();
			}
		}
	}
}
