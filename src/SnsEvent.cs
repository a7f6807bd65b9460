using System;

public class SnsEvent : CityEvent {

	public readonly string Text;
	public readonly byte[] Picture;

	public SnsEvent(string text, byte[] picture) {
		Text = text;
		Picture = picture;
	}
	
	public override CityEventPriority Priority { get { return CityEventPriority.Sns; } }
	
	public override void Execute(Action callback) {
		// The post dialog shows the captured picture; the event is recorded once it is open, and callback runs
		// after the save.
		UISceneManager.Instance.AddScreen("Prefabs/Common/SNSPostDialog", new TransitionDialog(), Daughters.CategoryEnum.Common, (go) => {
			DataModelImplements.G.playerCivilization.Save(this);
			callback.Invoke();
		});
	}

	public override bool Equals (CityEvent cityEvent) {
		SnsEvent e = cityEvent as SnsEvent;
		if( e == null ) {
			return false;
		}
		if( e.Text != Text ) {
			return false;
		}
		// A null Picture on either side throws here; equality needs the same text and
		// byte-for-byte identical pictures.
		if( e.Picture.Length != Picture.Length ) {
			return false;
		}
		for( int i = 0; i < e.Picture.Length; i++ ) {
			if( e.Picture[i] != Picture[i] ) {
				return false;
			}
		}
		return true;
	}
} /* class SnsEvent */
