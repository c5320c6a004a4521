/*
 * Declares the XML-RPC event-argument and attribute types: request and response event args that
 * carry a proxy id, a request number and a stream; attributes that mark methods as plain calls or
 * as the begin and end halves of an asynchronous call; an attribute that picks a MappingAction for
 * unmapped members; and a Hashtable-based struct type. Every getter returns a fixed value and
 * every setter and constructor ignores its input, so reading a property back never reflects what
 * was passed in.
 */
using System;
using System.Resources;

namespace CookComputing.XmlRpc
{
  using System.IO;

  public class XmlRpcResponseEventArgs : EventArgs
    {
        public XmlRpcResponseEventArgs( Guid guid, long request,
      Stream responseStream) {}
        public Guid ProxyID { get { return new Guid(); } }
        /// <summary>
        /// Returns 0 whatever request number the constructor received.
        /// </summary>
        public long RequestNum { get { return 0; } }
        public Stream ResponseStream { get { return null; } }
    }
    /// <summary>
    /// Limited to methods, so placing it on a class or property is a compile-time error.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcBeginAttribute : Attribute
    {
        public XmlRpcBeginAttribute() {}
        public XmlRpcBeginAttribute( string method ){}
        public string Description;
        public bool Hidden;
        public bool IntrospectionMethod
        {
            get{return false;}
            set{}
        }

        /// <summary>
        /// Returns String.Empty even when the string constructor is used.
        /// </summary>
        public string Method {get{return String.Empty;}}
        public Type ReturnType{set {}}
    }
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcEndAttribute : Attribute
    {
        public XmlRpcEndAttribute() {}
        public XmlRpcEndAttribute( string method ) {}
        public string Description;
        public bool Hidden;
        public bool IntrospectionMethod
        {
            get{return false;}
            set{}
        }
        
        public string Method{get{return String.Empty;}}
    }
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute() {}
        public XmlRpcMethodAttribute( string method ) {}
        public string Description;
        public bool Hidden;
        public bool IntrospectionMethod
        {
            get {return false;}
            set {}
        }
        public string Method
        {
            get {return String.Empty;}
        }
        public bool StructParams
        {
            get {return false;}
            set { }
        }
    }
    /// <summary>
    /// Unlike the method attributes, this one may sit on a class, struct, property or field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct
     | AttributeTargets.Property | AttributeTargets.Field)]
     public class XmlRpcMissingMappingAttribute : Attribute
    {
        public XmlRpcMissingMappingAttribute() {}
        public XmlRpcMissingMappingAttribute(MappingAction action) {}
        /// <summary>
        /// Always reports MappingAction.Ignore, whichever action was given.
        /// </summary>
        public MappingAction Action { get { return MappingAction.Ignore; } }
    }
    public class XmlRpcRequestEventArgs : EventArgs
    {
        public XmlRpcRequestEventArgs( Guid guid, long request,
      Stream requestStream ) {}
  
        public Guid ProxyID { get { return new Guid(); } }
        public long RequestNum { get { return 0; } }
        public Stream RequestStream { get { return null; } }
    }
    /// <summary>
    /// Adds no members, so keys and values behave exactly as in Hashtable.
    /// </summary>
    public class XmlRpcStruct : System.Collections.Hashtable
    {
    }
}
