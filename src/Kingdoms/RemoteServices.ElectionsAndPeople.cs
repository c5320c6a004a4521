/*
 * Sends game requests to the web server for forums, elections, avatars, people and spies, and
 * hands the replies to registered callbacks. Each operation has up to three parts that work
 * together: a setter stores the caller's delegate in a field, a request method packs UserID,
 * SessionID and its own arguments into an object array and starts an HTTP RPC, and a Unity
 * callback unpacks the reply. Most operations also have a OneWay method that finishes a
 * delegate-based async call and stores its result. A setter must run before its request for the
 * reply to reach the caller, though GameEngine.Instance.CallBackFunction still sees most
 * responses.
 */
namespace Kingdoms
{
using System;
using System.Runtime.Remoting.Messaging;
public partial class RemoteServices {
/// <summary>
/// Builds a four-element parameter array; the users array goes in as one element, so the server
/// receives it as a single argument and not as separate ids.
/// </summary>
public void GiveForumAccess(long forumID, int[] users)
{
object[] Params = new object[] { UserID, SessionID, forumID, users};
// The method name string picks the server-side operation, and the delegate sends the reply to
// GiveForumAccessUnityCallback; nothing is returned to the caller here.
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GiveForumAccess", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(GiveForumAccessUnityCallback));
}

/// <summary>
/// Turns an HTTP response into a typed result for the registered delegate, then passes the raw
/// response on to the game engine.
/// </summary>
private void GiveForumAccessUnityCallback(WelneVan.Unity.HTTP.Response response)
{
// Both conditions must hold: with no delegate set, or with any status other than 200, the cast and
// the delegate are skipped and only the engine callback below runs.
if ((giveForumAccess_UserCallBack != null) && (response.status == 200))
{
// A direct cast, so a ReturnedObject of a different type throws InvalidCastException here instead
// of yielding null.
var returnValue = ((CommonTypes.GiveForumAccess_ReturnType)response.ReturnedObject);
// When this handler returns true, the method returns at once, so neither the user delegate nor
// GameEngine.Instance.CallBackFunction sees this response.
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
// The delegate is called only when isDataNotNull accepts the result; otherwise the response still
// falls through to the engine callback.
if (isDataNotNull(returnValue))
{
giveForumAccess_UserCallBack.Invoke(returnValue);
}
}
// Runs for failed statuses, for responses with no registered delegate, and after a successful
// delegate call; only the early return above skips it.
GameEngine.Instance.CallBackFunction(response);
}
		/// <summary>
		/// Completion routine for the delegate-based async form of GiveForumAccess; OneWay marks it
		/// as fire-and-forget, so the caller of the callback gets no return value or exception from
		/// it.
		/// </summary>
		[OneWay]
public void OurRemoteAsyncCallBack_GiveForumAccess(IAsyncResult ar)
{
// The IAsyncResult is cast to AsyncResult to get the delegate that began the call; EndInvoke has
// to run on that same delegate type.
RemoteAsyncDelegate_GiveForumAccess del = (RemoteAsyncDelegate_GiveForumAccess)((AsyncResult)ar).AsyncDelegate;
try
{
// EndInvoke rethrows any exception raised during the async invocation, which sends control to the
// catch block; a successful result is recorded with storeRPCresult.
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
// A fresh default result gives manageRemoteExpection an object of the expected type to go with the
// exception, since the remote call produced none.
CommonTypes.GiveForumAccess_ReturnType returnValue = new CommonTypes.GiveForumAccess_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
/// <summary>
/// Replaces any earlier delegate, so only one receiver exists per operation; passing null stops
/// delivery to callers but the engine callback still runs.
/// </summary>
public void set_CreateForum_UserCallBack(CreateForum_UserCallBack callback) {
createForum_UserCallBack = callback;
}

public void CreateForum(int areaID, int areaType, string name)
{
// Sends five elements: UserID, SessionID, areaID, areaType, name; the server reads them by
// position, so the order here is part of the contract.
object[] Params = new object[] { UserID, SessionID, areaID, areaType, name};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "CreateForum", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(CreateForumUnityCallback));
}

private void CreateForumUnityCallback(WelneVan.Unity.HTTP.Response response)
{
// Same gating as the other Unity callbacks: the CreateForum delegate must be set and the status
// must be exactly 200.
if ((createForum_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.CreateForum_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
createForum_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_CreateForum(IAsyncResult ar)
{
RemoteAsyncDelegate_CreateForum del = (RemoteAsyncDelegate_CreateForum)((AsyncResult)ar).AsyncDelegate;
try
{
// On success the result is stored against ar, the key that ties it to the call that started it.
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.CreateForum_ReturnType returnValue = new CommonTypes.CreateForum_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
/// <summary>
/// Registers the single receiver for DeleteForum replies; a later call overwrites it.
/// </summary>
public void set_DeleteForum_UserCallBack(DeleteForum_UserCallBack callback) {
deleteForum_UserCallBack = callback;
}

public void DeleteForum(int areaID, int areaType, long forumID)
{
// Five elements again, but the last one is the long forumID where CreateForum sends the name
// string.
object[] Params = new object[] { UserID, SessionID, areaID, areaType, forumID};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DeleteForum", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(DeleteForumUnityCallback));
}

private void DeleteForumUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((deleteForum_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.DeleteForum_ReturnType)response.ReturnedObject);
// A true result ends handling here, skipping both the delegate and the engine callback.
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
deleteForum_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_DeleteForum(IAsyncResult ar)
{
RemoteAsyncDelegate_DeleteForum del = (RemoteAsyncDelegate_DeleteForum)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.DeleteForum_ReturnType returnValue = new CommonTypes.DeleteForum_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_DeleteForumThread_UserCallBack(DeleteForumThread_UserCallBack callback) {
deleteForumThread_UserCallBack = callback;
}

/// <summary>
/// Identifies the thread by area, name, forum and thread id together; all five values are sent as
/// given.
/// </summary>
public void DeleteForumThread(int areaID, int areaType, string name, long forumID, long forumThreadID)
{
// Seven elements: UserID, SessionID, areaID, areaType, name, forumID, forumThreadID.
object[] Params = new object[] { UserID, SessionID, areaID, areaType, name, forumID, forumThreadID};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DeleteForumThread", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(DeleteForumThreadUnityCallback));
}

private void DeleteForumThreadUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((deleteForumThread_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.DeleteForumThread_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
deleteForumThread_UserCallBack.Invoke(returnValue);
}
}
// Reached for non-200 replies too, so the engine sees failed thread deletions even when the
// delegate does not.
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_DeleteForumThread(IAsyncResult ar)
{
RemoteAsyncDelegate_DeleteForumThread del = (RemoteAsyncDelegate_DeleteForumThread)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.DeleteForumThread_ReturnType returnValue = new CommonTypes.DeleteForumThread_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_DeleteForumPost_UserCallBack(DeleteForumPost_UserCallBack callback) {
deleteForumPost_UserCallBack = callback;
}

public void DeleteForumPost(int areaID, int areaType, string name, long forumID, long forumThreadID, long forumPostID)
{
// Eight elements, the thread parameters plus forumPostID last; for example post 7 in thread 3 of
// forum 2 ends the array with 2, 3, 7.
object[] Params = new object[] { UserID, SessionID, areaID, areaType, name, forumID, forumThreadID, forumPostID};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "DeleteForumPost", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(DeleteForumPostUnityCallback));
}

private void DeleteForumPostUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((deleteForumPost_UserCallBack != null) && (response.status == 200))
{
// Casting to the post-specific return type; a thread or forum result type in ReturnedObject would
// throw here.
var returnValue = ((CommonTypes.DeleteForumPost_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
deleteForumPost_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_DeleteForumPost(IAsyncResult ar)
{
RemoteAsyncDelegate_DeleteForumPost del = (RemoteAsyncDelegate_DeleteForumPost)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.DeleteForumPost_ReturnType returnValue = new CommonTypes.DeleteForumPost_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_GetCurrentElectionInfo_UserCallBack(GetCurrentElectionInfo_UserCallBack callback) {
getCurrentElectionInfo_UserCallBack = callback;
}

public void GetCurrentElectionInfo(int areaID, int areaType)
{
// Sends only the session pair and the area; the election is chosen by areaID and areaType, with no
// election id passed.
object[] Params = new object[] { UserID, SessionID, areaID, areaType};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetCurrentElectionInfo", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(GetCurrentElectionInfoUnityCallback));
}

private void GetCurrentElectionInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((getCurrentElectionInfo_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.GetCurrentElectionInfo_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
// The delegate receives the election info only after both the end-of-the-world check and the null
// check pass.
getCurrentElectionInfo_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_GetCurrentElectionInfo(IAsyncResult ar)
{
RemoteAsyncDelegate_GetCurrentElectionInfo del = (RemoteAsyncDelegate_GetCurrentElectionInfo)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.GetCurrentElectionInfo_ReturnType returnValue = new CommonTypes.GetCurrentElectionInfo_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_StandInElection_UserCallBack(StandInElection_UserCallBack callback) {
standInElection_UserCallBack = callback;
}

public void StandInElection(int areaID, int areaType, bool state)
{
// The bool is boxed into the array as its own element; true and false are both sent, so the same
// call can set either state.
object[] Params = new object[] { UserID, SessionID, areaID, areaType, state};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "StandInElection", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(StandInElectionUnityCallback));
}

private void StandInElectionUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((standInElection_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.StandInElection_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
// Invoked once per accepted response; no retry is made when isDataNotNull rejects the result.
standInElection_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_StandInElection(IAsyncResult ar)
{
RemoteAsyncDelegate_StandInElection del = (RemoteAsyncDelegate_StandInElection)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.StandInElection_ReturnType returnValue = new CommonTypes.StandInElection_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_VoteInElection_UserCallBack(VoteInElection_UserCallBack callback) {
voteInElection_UserCallBack = callback;
}

public void VoteInElection(int areaID, int areaType, int candidate)
{
// candidate is sent as a plain int after the area pair, five elements in all.
object[] Params = new object[] { UserID, SessionID, areaID, areaType, candidate};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "VoteInElection", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(VoteInElectionUnityCallback));
}

private void VoteInElectionUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((voteInElection_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.VoteInElection_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
voteInElection_UserCallBack.Invoke(returnValue);
}
}
// Runs whether or not a vote delegate is registered.
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_VoteInElection(IAsyncResult ar)
{
RemoteAsyncDelegate_VoteInElection del = (RemoteAsyncDelegate_VoteInElection)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.VoteInElection_ReturnType returnValue = new CommonTypes.VoteInElection_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_UploadAvatar_UserCallBack(UploadAvatar_UserCallBack callback) {
uploadAvatar_UserCallBack = callback;
}

public void UploadAvatar(CommonTypes.AvatarData avatarData)
{
// Three elements; avatarData goes in as one object, and its fields reach the server inside it.
object[] Params = new object[] { UserID, SessionID, avatarData};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "UploadAvatar", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(UploadAvatarUnityCallback));
}

private void UploadAvatarUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((uploadAvatar_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.UploadAvatar_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
// The upload result goes to the delegate only on status 200 with data present.
uploadAvatar_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_UploadAvatar(IAsyncResult ar)
{
RemoteAsyncDelegate_UploadAvatar del = (RemoteAsyncDelegate_UploadAvatar)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.UploadAvatar_ReturnType returnValue = new CommonTypes.UploadAvatar_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_MakePeople_UserCallBack(MakePeople_UserCallBack callback) {
makePeople_UserCallBack = callback;
}

public void MakePeople(int villageID, int personType)
{
// Four elements: UserID, SessionID, villageID, personType.
object[] Params = new object[] { UserID, SessionID, villageID, personType};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "MakePeople", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(MakePeopleUnityCallback));
}

private void MakePeopleUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((makePeople_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.MakePeople_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
makePeople_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_MakePeople(IAsyncResult ar)
{
RemoteAsyncDelegate_MakePeople del = (RemoteAsyncDelegate_MakePeople)((AsyncResult)ar).AsyncDelegate;
try
{
// storeRPCresult records the completed MakePeople result; callers of the async form read it from
// there.
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.MakePeople_ReturnType returnValue = new CommonTypes.MakePeople_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_GetUserPeople_UserCallBack(GetUserPeople_UserCallBack callback) {
getUserPeople_UserCallBack = callback;
}

public void GetUserPeople()
{
// Logs a profiling step before the request is sent, so the gap to the parsing step below covers
// the round trip.
Kingdoms.Unity.Helper.LogHelper.ProfileStep("Requesting user people");
object[] Params = new object[] { UserID, SessionID};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetUserPeople", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(GetUserPeopleUnityCallback));
}

private void GetUserPeopleUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((getUserPeople_UserCallBack != null) && (response.status == 200))
{
// Logged only inside the accepted branch, so a non-200 reply or a missing delegate leaves no
// parsing step in the profile.
Kingdoms.Unity.Helper.LogHelper.ProfileStep("Parsing user people");
var returnValue = ((CommonTypes.GetUserPeople_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
getUserPeople_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_GetUserPeople(IAsyncResult ar)
{
RemoteAsyncDelegate_GetUserPeople del = (RemoteAsyncDelegate_GetUserPeople)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
// On failure the exception goes to manageRemoteExpection with an empty GetUserPeople result.
CommonTypes.GetUserPeople_ReturnType returnValue = new CommonTypes.GetUserPeople_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_GetUserIDFromName_UserCallBack(GetUserIDFromName_UserCallBack callback) {
getUserIDFromName_UserCallBack = callback;
}

public void GetUserIDFromName(string targetUser)
{
// Looks up by name: targetUser is sent as the third element after the session pair.
object[] Params = new object[] { UserID, SessionID, targetUser};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetUserIDFromName", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(GetUserIDFromNameUnityCallback));
}

private void GetUserIDFromNameUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((getUserIDFromName_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.GetUserIDFromName_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
getUserIDFromName_UserCallBack.Invoke(returnValue);
}
}
// Engine callback for name lookups; as elsewhere it is skipped only when UnityEndOfTheWorldHandler
// returns true.
GameEngine.Instance.CallBackFunction(response);
}
public void set_GetActivePeople_UserCallBack(GetActivePeople_UserCallBack callback) {
getActivePeople_UserCallBack = callback;
}

public void GetActivePeople(System.DateTime lastTime)
{
// Profiling marker for the request side, paired with the parsing marker in the callback.
Kingdoms.Unity.Helper.LogHelper.ProfileStep("Requesting active people");
// lastTime is sent as a DateTime element; the server receives the caller's value unchanged.
object[] Params = new object[] { UserID, SessionID, lastTime};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "GetActivePeople", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(GetActivePeopleUnityCallback));
}

private void GetActivePeopleUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((getActivePeople_UserCallBack != null) && (response.status == 200))
{
// Marks the start of parsing for the active-people reply; it runs before the cast, so cast time is
// included.
Kingdoms.Unity.Helper.LogHelper.ProfileStep("Parsing active people");
var returnValue = ((CommonTypes.GetActivePeople_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
getActivePeople_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_GetActivePeople(IAsyncResult ar)
{
RemoteAsyncDelegate_GetActivePeople del = (RemoteAsyncDelegate_GetActivePeople)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.GetActivePeople_ReturnType returnValue = new CommonTypes.GetActivePeople_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_SendPeople_UserCallBack(SendPeople_UserCallBack callback) {
sendPeople_UserCallBack = callback;
}

public void SendPeople(int homeVillage, int targetVillage, int personType, int number, int command, int data)
{
// Eight elements in declared order: UserID, SessionID, homeVillage, targetVillage, personType,
// number, command, data.
object[] Params = new object[] { UserID, SessionID, homeVillage, targetVillage, personType, number, command, data};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SendPeople", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(SendPeopleUnityCallback));
}

private void SendPeopleUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((sendPeople_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.SendPeople_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
// Delivery to the send-people delegate follows the same two checks as every other reply.
sendPeople_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_SendPeople(IAsyncResult ar)
{
RemoteAsyncDelegate_SendPeople del = (RemoteAsyncDelegate_SendPeople)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.SendPeople_ReturnType returnValue = new CommonTypes.SendPeople_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_RetrievePeople_UserCallBack(RetrievePeople_UserCallBack callback) {
retrievePeople_UserCallBack = callback;
}

public void RetrievePeople(System.Collections.Generic.List<long> people, int villageID, int personType)
{
// The array order differs from the parameter order: villageID is sent before the people list, then
// personType; the server reads this array order, so keep it when changing the signature.
object[] Params = new object[] { UserID, SessionID, villageID, people, personType};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "RetrievePeople", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(RetrievePeopleUnityCallback));
}

private void RetrievePeopleUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((retrievePeople_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.RetrievePeople_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
// The retrieve result reaches the delegate only after passing both checks.
retrievePeople_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_RetrievePeople(IAsyncResult ar)
{
RemoteAsyncDelegate_RetrievePeople del = (RemoteAsyncDelegate_RetrievePeople)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.RetrievePeople_ReturnType returnValue = new CommonTypes.RetrievePeople_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_SpyCommand_UserCallBack(SpyCommand_UserCallBack callback) {
spyCommand_UserCallBack = callback;
}

public void SpyCommand(int villageID, int command)
{
// Four elements: the session pair, villageID, then the int command.
object[] Params = new object[] { UserID, SessionID, villageID, command};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SpyCommand", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(SpyCommandUnityCallback));
}

private void SpyCommandUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((spyCommand_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.SpyCommand_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
// Hands the spy command result to its delegate.
spyCommand_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_SpyCommand(IAsyncResult ar)
{
RemoteAsyncDelegate_SpyCommand del = (RemoteAsyncDelegate_SpyCommand)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.SpyCommand_ReturnType returnValue = new CommonTypes.SpyCommand_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_SpyGetVillageResourceInfo_UserCallBack(SpyGetVillageResourceInfo_UserCallBack callback) {
spyGetVillageResourceInfo_UserCallBack = callback;
}

public void SpyGetVillageResourceInfo(int villageID)
{
// Three elements; only the village is named, and the session pair supplies the user context.
object[] Params = new object[] { UserID, SessionID, villageID};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SpyGetVillageResourceInfo", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(SpyGetVillageResourceInfoUnityCallback));
}

private void SpyGetVillageResourceInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((spyGetVillageResourceInfo_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.SpyGetVillageResourceInfo_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
spyGetVillageResourceInfo_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_SpyGetVillageResourceInfo(IAsyncResult ar)
{
RemoteAsyncDelegate_SpyGetVillageResourceInfo del = (RemoteAsyncDelegate_SpyGetVillageResourceInfo)((AsyncResult)ar).AsyncDelegate;
try
{
// Stores the completed spy resource result against ar.
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.SpyGetVillageResourceInfo_ReturnType returnValue = new CommonTypes.SpyGetVillageResourceInfo_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_SpyGetArmyInfo_UserCallBack(SpyGetArmyInfo_UserCallBack callback) {
spyGetArmyInfo_UserCallBack = callback;
}

public void SpyGetArmyInfo(int villageID)
{
// Same three-element layout as the resource request, sent under the SpyGetArmyInfo method name.
object[] Params = new object[] { UserID, SessionID, villageID};
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SpyGetArmyInfo", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(SpyGetArmyInfoUnityCallback));
}

private void SpyGetArmyInfoUnityCallback(WelneVan.Unity.HTTP.Response response)
{
if ((spyGetArmyInfo_UserCallBack != null) && (response.status == 200))
{
var returnValue = ((CommonTypes.SpyGetArmyInfo_ReturnType)response.ReturnedObject);
if (UnityEndOfTheWorldHandler(returnValue))
{
return;
}
if (isDataNotNull(returnValue))
{
// The army info reply is delivered only when it passes isDataNotNull.
spyGetArmyInfo_UserCallBack.Invoke(returnValue);
}
}
GameEngine.Instance.CallBackFunction(response);
}
		[OneWay]
public void OurRemoteAsyncCallBack_SpyGetArmyInfo(IAsyncResult ar)
{
RemoteAsyncDelegate_SpyGetArmyInfo del = (RemoteAsyncDelegate_SpyGetArmyInfo)((AsyncResult)ar).AsyncDelegate;
try
{
storeRPCresult(ar, del.EndInvoke(ar));
}
catch (System.Exception Ex)
{
CommonTypes.SpyGetArmyInfo_ReturnType returnValue = new CommonTypes.SpyGetArmyInfo_ReturnType();
manageRemoteExpection( ar, returnValue, Ex );
}
}
public void set_SpyGetResearchInfo_UserCallBack(SpyGetResearchInfo_UserCallBack callback) {
spyGetResearchInfo_UserCallBack = callback;
}

public void SpyGetResearchInfo(int villageID)
{
// Three elements, identical in shape to the other spy queries; only the method name sent differs.
object[] Params = new object[] { UserID, SessionID, villageID};
// The reply is routed to SpyGetResearchInfoUnityCallback through the delegate.
RPCGlobals.HTTP.beginRPC(URL_WEBSERVER, "SpyGetResearchInfo", Params, new WelneVan.Unity.HTTP.WebRequestDelegate(SpyGetResearchInfoUnityCallback));
}

}
}
