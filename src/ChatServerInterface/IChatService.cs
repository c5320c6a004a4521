/*
 * Declares the chat contract as two parallel groups of ten operations, the Chat_ methods and the
 * Xhat_ methods, which match one for one in parameters and return types. Every operation takes the
 * caller's userID and sessionID first and returns its own CommonTypes result type. The operations
 * cover login and logout, toggling receipt, sending and polling room text, posting, polling,
 * marking read and back-filling parish text, and an admin command aimed at a target user.
 */
using System;
using System.Collections.Generic;
using Kingdoms;
using System.Collections.Concurrent;
using CookComputing.XmlRpc;

namespace ChatServerInterface
{
    public interface IChatService
    {
        CommonTypes.Chat_Login_ReturnType Chat_Login(int userID, int sessionID);
        CommonTypes.Chat_Logout_ReturnType Chat_Logout(int userID, int sessionID);
        CommonTypes.Chat_SetReceivingState_ReturnType Chat_SetReceivingState(int userID, int sessionID, bool receivingChat);
        CommonTypes.Chat_SendText_ReturnType Chat_SendText(int userID, int sessionID, int roomType, int roomID, string text, bool filter);
        /// <summary>
        /// roomsToRegister lists the rooms sent with this poll, and changeRooms is a separate flag
        /// passed alongside it; filter appears on every text-carrying call in both groups.
        /// </summary>
        CommonTypes.Chat_ReceiveText_ReturnType Chat_ReceiveText(int userID, int sessionID, List<CommonTypes.Chat_RoomID> roomsToRegister, bool changeRooms, bool filter);
        CommonTypes.Chat_SendParishText_ReturnType Chat_SendParishText(int userID, int sessionID, int parishID, int subForumID, string text, DateTime lastTime, bool filter);
        CommonTypes.Chat_ReceiveParishText_ReturnType Chat_ReceiveParishText(int userID, int sessionID, int parishID, DateTime lastTime, bool filter);
        CommonTypes.Chat_MarkParishTextRead_ReturnType Chat_MarkParishTextRead(int userID, int sessionID, int parishID, int pageID, long readID);
        /// <summary>
        /// Back-filling is keyed by the oldest ID already downloaded, its time and a subPage,
        /// whereas the parish receive call takes only a lastTime.
        /// </summary>
        CommonTypes.Chat_BackFillParishText_ReturnType Chat_BackFillParishText(int userID, int sessionID, int parishID, int subPage, long oldestIDDownloaded, DateTime oldestTime, bool filter);
        CommonTypes.Chat_Admin_Command_ReturnType Chat_Admin_Command(int userID, int sessionID, int command, int targetUserID);


        /// <summary>
        /// Each Xhat_ member repeats the Chat_ member with the same suffix exactly, so a change to
        /// one signature needs the matching change in the other group.
        /// </summary>
        CommonTypes.Chat_Login_ReturnType Xhat_Login(int userID, int sessionID);
        CommonTypes.Chat_Logout_ReturnType Xhat_Logout(int userID, int sessionID);
        CommonTypes.Chat_SetReceivingState_ReturnType Xhat_SetReceivingState(int userID, int sessionID, bool receivingChat);
        CommonTypes.Chat_SendText_ReturnType Xhat_SendText(int userID, int sessionID, int roomType, int roomID, string text, bool filter);
        CommonTypes.Chat_ReceiveText_ReturnType Xhat_ReceiveText(int userID, int sessionID, List<CommonTypes.Chat_RoomID> roomsToRegister, bool changeRooms, bool filter);
        CommonTypes.Chat_SendParishText_ReturnType Xhat_SendParishText(int userID, int sessionID, int parishID, int subForumID, string text, DateTime lastTime, bool filter);
        CommonTypes.Chat_ReceiveParishText_ReturnType Xhat_ReceiveParishText(int userID, int sessionID, int parishID, DateTime lastTime, bool filter);
        CommonTypes.Chat_MarkParishTextRead_ReturnType Xhat_MarkParishTextRead(int userID, int sessionID, int parishID, int pageID, long readID);
        CommonTypes.Chat_BackFillParishText_ReturnType Xhat_BackFillParishText(int userID, int sessionID, int parishID, int subPage, long oldestIDDownloaded, DateTime oldestTime, bool filter);
        CommonTypes.Chat_Admin_Command_ReturnType Xhat_Admin_Command(int userID, int sessionID, int command, int targetUserID);
    }

}
