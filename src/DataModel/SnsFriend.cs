using Sisters;

namespace DataModel
{
	/// <summary>
	/// ユーザーのSNSフレンドデータ
	/// </summary>
	public class SnsFriend
	{
		/// <summary>
		/// Snsのフレンドの情報を記録する.
		/// </summary>
		/// <param name="uid">プレイヤーID.</param>
		/// <param name="name">プレイヤーの名前.</param>
		/// <param name="pic_square">SNS上のプレイヤーアイコンのURL.</param>
		/// <param name="is_app_user">アプリを起動しているかどうか.</param>
		public SnsFriend(string uid, string name, string pic_square, bool is_app_user, SnsType snsType)
		{
			// The remaining fields are not taken as arguments: IsGameFriend starts false and
			// Profile starts null, and both can be set later.
			UID = uid;								//プレイヤーID
			Name = name;							//名前
			PicSquare = pic_square;					//アイコン

			IsAppUser = is_app_user;				//アプリを起動
			SnsType = snsType;						//SNSの種類
			IsGameFriend = false;					//ゲーム内フレンド
			Profile = null;							//他人の城
		}

		/// <summary>
		/// プレイヤーを識別するID.
		/// </summary>
		/// <value>プレイヤーを識別するID.</value>
		public string UID { get; private set; }

		/// <summary>
		/// プレイヤーの名前.
		/// </summary>
		/// <value>プレイヤーの名前.</value>
		public string Name { get; private set; }

		/// <summary>
		/// ユーザーのSNS上のアイコンURL.
		/// </summary>
		/// <value>ユーザーのSNS上のアイコンURL.</value>
		public string PicSquare { get; private set; }

		/// <summary>
		/// アプリを起動しているかどうか.
		/// </summary>
		/// <value>アプリを起動しているかどうか.</value>
		public bool IsAppUser { get; private set; }

		/// <summary>
		/// ゲーム内のフレンドかどうか.
		/// </summary>
		/// <value>ゲーム内のフレンドかどうか.</value>
		public bool IsGameFriend { get; set; }

		/// <summary>
		/// SNSの種類.
		/// </summary>
		/// <value>SNSの種類.</value>
		public SnsType SnsType { get; private set; }

		/// <summary>
		/// 他人のプレイヤー情報.
		/// </summary>
		/// <value>他人のプレイヤー情報.</value>
		public OtherPerson Profile { get; set; }
	}
}
