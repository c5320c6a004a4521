using System;

namespace CookComputing.XmlRpc
{
    /// <summary>
    /// Ignore is the first member, so an unset MappingAction field reads as Ignore. The
    /// XmlRpcNonStandard flags below are distinct powers of two and combine with |:
    /// AllowStringFaultCode | IgnoreDuplicateMembers is 5. All is 32767, every bit from 1 through
    /// 16384, so it also covers bits no member names yet.
    /// </summary>
    public enum MappingAction
    {
        /// <summary>
        ///   indicates that the mapping should be ignored
        /// </summary>
        Ignore,

        /// <summary>
        ///   indicates that unmapped types should result in an
        ///        error 
        /// </summary>
        Error
    }

    /// <summary>
    ///   specifies non-standard XML-RPC features.
    /// </summary>
    [Flags]
    public enum XmlRpcNonStandard
    {
        /// <summary>
        ///   specifies that no non-standard decoding is allowed.
        /// </summary>
        None = 0,

        /// <summary>
        ///   Specifies that faultCodes that are strings are allowed
        ///        and XML-RPC.NET attempts to translate them to integers.
        /// </summary>
        AllowStringFaultCode = 1,

        /// <summary>
        ///   Specifies that non-standard dateTimes are allowed.
        /// </summary>
        AllowNonStandardDateTime = 2,

        /// <summary>
        ///   Specifies that duplicate struct members should be ignored
        ///        rather than causing an error.
        /// </summary>
        IgnoreDuplicateMembers = 4,

        /// <summary>
        ///   Specifies that a dateTime with an integer zero value should be
        ///        translated to <see cref="DateTime.MinValue"/>.
        /// </summary>
        /// <remarks>
        ///   Allowing this member enables XML-RPC.NET to decode malformed
        ///        responses from PHP-RPC servers.
        /// </remarks>
        MapZerosDateTimeToMinValue = 8,

        /// <summary>
        ///   Specifies that an empty dateTime element should be decoded to
        ///        <see cref="DateTime.MinValue"/>.
        /// </summary>
        /// <remarks>
        ///   Allowing this member enables XML-RPC.NET to decode malformed
        ///        responses from PHP-RPC servers.
        /// </remarks>
        MapEmptyDateTimeToMinValue = 16,

        /// <summary>
        ///   Specifies that invalid encoded charters should be ignored
        ///        rather than thrown and exception.
        /// </summary>
        AllowInvalidHTTPContent = 32,

        /// <summary>
        ///   Specifies that all non-standard actions are allowed.
        /// </summary>
        All = 32767
    }

    /// <summary>
    ///   client-side event handler
    /// </summary>
    /// <param name="sender">
    ///  webrequest
    /// </param>
    /// <param name="args">
    ///   event args
    /// </param>
    public delegate void XmlRpcRequestEventHandler(Object sender,
        XmlRpcRequestEventArgs args);
      
    /// <summary>
    ///   client-side event handler
    /// </summary>
    /// <param name="sender">
    ///   sender
    /// </param>
    /// <param name="args">
    ///   event args
    /// </param>
    public delegate void XmlRpcResponseEventHandler(Object sender,
        XmlRpcResponseEventArgs args);
}
