/*
 * Read-only view of a contest reply: a nullable success code, a name and description, and nullable
 * start and end times held as integers.
 */
using System;

namespace Stronghold.AuthClient {
    public interface IContestResponse {
        
        System.Nullable<int> SuccessCode {
            get;
        }
        
        string ContestName {
            get;
        }
        
        string ContestDescription {
            get;
        }
        
        System.Nullable<int> StartTime {
            get;
        }
        
        System.Nullable<int> EndTime {
            get;
        }
    }
}
