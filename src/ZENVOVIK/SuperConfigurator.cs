namespace ZENVOVIK{
	public class SuperConfigurator{
		public static string		COMPANY_NAME				="Example Studio";
		public static string		PRODUCT_NAME				="San Andreas Angry Granny";
		public static string		BUNDLE_IDENTIFIER			="com.examplestudio.sanandreasamgrygranny";		
		public static string		BUNDLE_VERSION				="1.0";
		public static int			BUNDLE_VERSION_CODE			=1;
	    
	    /// <summary>
	    /// The adds enabled.It enables the Advertisement
	    /// </summary>
		public static bool 			ADDS_ENABLED 				= true;
	    public static float         TIME_BETWEEN_AUTOMATIC_ADDS = 600; //time is is in seconds
	    public static bool          SHOW_ADDS_ON_MISSION_FINISHED = true;
		}
}
