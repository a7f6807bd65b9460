/*
 * Every request hands its response to a callback as a string-to-object dictionary, and failures
 * are dispatched through a map from ErrorCode to Action.
 */
using System;
using System.Collections.Generic;
using DataModelRemote;
using Sisters;


//サーバーとの通信を扱うインターフェイス。検査用にローカル版も作るので、共通インターフェイスを作っておく。
//通信ソースを分けるとスレッドセーフにならないかもしれないので、staticにしてスレッドはここで守る。守るために、Callをスレッドの切れ目にする。

public interface IAPIServerConnection
{

	/// <summary>
	/// Unless given, secure and syncTime are false, retryCount is 3 and timetout is 10; the
	/// specific API methods below take the same callback shapes.
	/// </summary>
	void Call(string path, Dictionary<string, string> payload, Action<Dictionary<string, object>> callback, Dictionary<ErrorCode, Action> errorCallback, bool secure = false, bool syncTime = false, int retryCount = 3, float timetout = 10f);

	/////各APIはここに記述
	void AccountCreate(Action<Dictionary<string, object>> onAccountCreateResponse, DataModelRemote.AccountCreateRequest request, Dictionary<ErrorCode, Action> errorCallback);


	void Login(Action<Dictionary<string, object>> onLoginResponse);

	void AccountTransfer(Action<Dictionary<string, object>> onDeviceLinkResponse, int personId, PersonDataLink dataLink, Dictionary<ErrorCode, Action> errorCallback);
}
