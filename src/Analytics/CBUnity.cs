using ChartboostSDK;

namespace Analytics {
	/// <summary>
	/// Result of recording an analytics event; only Recorded means the event was logged.
	/// </summary>
	public enum EventRecordStatus {
		Failed,
		Recorded,
		UniqueCountExceeded,
		ParamsCountExceeded,
		LogCountExceeded,
		LoggingDelayed
	}
	
	public enum UserGender {
		None,
		Male,
		Female
	}
	
	/// <summary>
	/// Ordered from least to most output, with None silencing logging.
	/// </summary>
	public enum LogLevel {
		None,
		CriticalOnly,
		Debug,
		All
	}
	
}

namespace ChartboostSDK {
	/// <summary>
	/// Universal error codes returned by the CBUnity.didFailToLoadUri event.
	/// </summary>
	public enum CBClickError {
		/// <summary>
		/// An error occurred with the URI provided. Please double-check it for accuracy.
		/// </summary>
		UriInvalid,
		/// <summary>
		/// Chartboost does not recognize this as a valid URI.
		/// </summary>
		UriUnrecognized,
		/// <summary>
		/// The age-gate failed because the person couldn't confirm they were 21+.
		/// </summary>
		AgeGateFailure,
		/// <summary>
		/// Thrown when an internal error occurs.  
		/// </summary>
		Internal,
	};
	
	/// <summary>
	/// Defines the possible level types for recording archievement events to be used with AnalyticsEvents.recordAchievement().
	/// </summary>
	public enum CBLevelType {
		/// <summary>
		/// The highest level reached in a non-sequential level game.
		/// </summary>
		HIGHEST_LEVEL_REACHED	= 1,
		/// <summary>
		/// The current area in a culdesac game.
		/// </summary>
		CURRENT_AREA			= 2,
		/// <summary>
		/// The level of the user's character.
		/// </summary>
		CHARACTER_LEVEL			= 3,
		/// <summary>
		/// A sequential level of any kind.
		/// </summary>
		OTHER_SEQUENTIAL		= 4,
		/// <summary>
		/// A non sequential level of any kind.
		/// </summary>
		OTHER_NONSEQUENTIAL		= 5
	};
	
	/// <summary>
	/// How Chartboost content treats the iOS status bar; the explicit values 0 to 2 are fixed, so
	/// reordering entries does not change them.
	/// </summary>
	public enum CBStatusBarBehavior {
		/// <summary>
		/// Ignore the presence of the status bar and overlay it with Chartboost content.
		/// </summary>
		Ignore				= 0,
		/// <summary>
		/// Respect the presense of the status bar. Some transparency will be present.
		/// </summary>
		RespectButtons 		= 1,
		/// <summary>
		/// Respect the presense of the status bar. The ad will be behind it and not perform well on all devices/is less interactive.
		/// </summary>
		Respect 			= 2
	};

}
