namespace BellaLix {
	/// <summary>
	/// Saved record of which tutorial and prompt messages the player has seen, stored under the key
	/// "Tutorial".
	/// </summary>
	public class TutorialUserData:UserDataSystem.UserData {
		public TutorialUserData() : 
				base() {
			this.key=@"Tutorial";
		}
	
		/// <summary>
		/// Each call builds and loads a new instance, so edits made on one instance are not visible
		/// through another.
		/// </summary>
		public static TutorialUserData Get() {
			var instance=new TutorialUserData();
			instance.Load();
			return instance;
		}
	
		public bool welcomeMessageSeen{get;set;}
	
		public bool drumTutorialSeen{get;set;}
	
		public bool nightTutorialSeen{get;set;}
	
		///<summary>
		///Whether the player has seen the 'you have unlocked night' message.
		///</summary>
		public bool nightUnlockedMessageSeen{get;set;}
		///<summary>
		///Whether the player has seen the 'this is what happens when you run out of stamina' message.
		///</summary>
		public bool outOfStaminaMessageSeen{get;set;}
		///<summary>
		///Whether the player has seen the 'sorry we have to show ads' message.
		///</summary>
		public bool adApologyMessageSeen{get;set;}
		///<summary>
		///Whether the player has been asked to rate the app.
		///</summary>
		public bool ratingRequestSeen{get;set;}
		///<summary>
		///Whether the player has seen the request for sending notification.
		///</summary>
		public bool notificationRequestSeen{get;set;}
	
		/// <summary>
		/// Every flag must be copied here and read back in Deserialize. A property left out of
		/// either is lost on a save and load round trip.
		/// </summary>
		public override Interfaces.SerializedData Serialize() {
			return new TutorialUserDataData(){welcomeMessageSeen=welcomeMessageSeen,drumTutorialSeen=drumTutorialSeen,nightTutorialSeen=nightTutorialSeen,nightUnlockedMessageSeen=nightUnlockedMessageSeen,outOfStaminaMessageSeen=outOfStaminaMessageSeen,adApologyMessageSeen=adApologyMessageSeen,ratingRequestSeen=ratingRequestSeen,notificationRequestSeen=notificationRequestSeen};
		}
	
		public override void Deserialize(Interfaces.SerializedData rawData) {
			var data=rawData.Cast<TutorialUserDataData>();
			welcomeMessageSeen=data.welcomeMessageSeen;
			drumTutorialSeen=data.drumTutorialSeen;
			nightTutorialSeen=data.nightTutorialSeen;
			nightUnlockedMessageSeen=data.nightUnlockedMessageSeen;
			outOfStaminaMessageSeen=data.outOfStaminaMessageSeen;
			adApologyMessageSeen=data.adApologyMessageSeen;
			ratingRequestSeen=data.ratingRequestSeen;
			notificationRequestSeen=data.notificationRequestSeen;
		}
	}
	
	/// <summary>
	/// The plain field container that is actually serialized. Its field names mirror the properties
	/// of TutorialUserData.
	/// </summary>
	public class TutorialUserDataData:UserDataSystem.UserDataData {
		public bool welcomeMessageSeen;
		public bool drumTutorialSeen;
		public bool nightTutorialSeen;
		public bool nightUnlockedMessageSeen;
		public bool outOfStaminaMessageSeen;
		public bool adApologyMessageSeen;
		public bool ratingRequestSeen;
		public bool notificationRequestSeen;
	}
}
