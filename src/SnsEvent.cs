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
		
		UICommonDialog.Show(
			string.Format("sns event: {0} (sample)", Text),
			UICommonDialog.ButtonType.Positive,
			(t) => {
				// The event is recorded only after the dialog button is pressed, and callback runs
				// after the save.
				DataModelImplements.G.playerCivilization.Save(this);
				callback.Invoke();
		        return;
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
