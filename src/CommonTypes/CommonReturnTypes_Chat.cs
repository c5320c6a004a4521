using System;
using System.Collections.Generic;

#if UNITY_EDITOR || UNITY_IPHONE || UNITY_ANDROID
using UnityEngine;
#endif
namespace CommonTypes
{
    ///////////////////////////////////
    // New Lounge Chat
    //
    [System.Serializable]
    public class Chat_Login_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class Chat_Logout_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class Chat_SetReceivingState_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class Chat_TextEntry
    {
        public int roomType;
        public int roomID;
        public long textID = -1;
        public string text = string.Empty;
        public string username = string.Empty;
        public int userID = -1;
        public DateTime postedTime = DateTime.MinValue;
    }

    [System.Serializable]
    public class Chat_RoomID
    {
        public int roomType = -1;
        public int roomID = -1;
    }

    [System.Serializable]
    public class Chat_UserInRoom
    {
        public int roomType = -1;
        public int roomID = -1;
        public string username = string.Empty;
        public int userID = -1;
    }

    [System.Serializable]
    public class Chat_SendText_ReturnType : Common_ReturnData
    {
        public List<Chat_TextEntry> textList;
        public bool banned;
    }

    [System.Serializable]
    public class Chat_ReceiveText_ReturnType : Common_ReturnData
    {
        public List<Chat_TextEntry> textList;
        public List<Chat_UserInRoom> activeUsers;
    }

    [System.Serializable]
    public class Chat_SendParishText_ReturnType : Common_ReturnData
    {
        public List<Chat_TextEntry> textList;
        public long[] unreadIDs;
    }

    [System.Serializable]
    public class Chat_ReceiveParishText_ReturnType : Common_ReturnData
    {
        public int parishID = -1;
        public List<Chat_TextEntry> textList;
        public long[] unreadIDs;
    }

    [System.Serializable]
    public class Chat_BackFillParishText_ReturnType : Common_ReturnData
    {
        public int parishID = -1;
        public int pageID;
        public List<Chat_TextEntry> textList;
    }
    
    [System.Serializable]
    public class Chat_MarkParishTextRead_ReturnType : Common_ReturnData
    {
    }

    [System.Serializable]
    public class Chat_Admin_Command_ReturnType : Common_ReturnData
    {
    }
}
