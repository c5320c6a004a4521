/*
 * Maps XML-RPC data to and from objects whose fields carry XmlRpcMember attributes, using
 * reflection over instance fields, public or not. StructToHashtable builds an outgoing Hashtable
 * keyed by each attribute's member name. PopulateCookResponse fills an existing object from an
 * XMLRPCResponse, choosing a reader for each tagged field. It chooses by the field's type first
 * and then by the static member-name lists. Those lists are public, mutable and shared by every
 * caller, and only PopulateCookResponse reads them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using WelneVan.Unity.XMLRPC;
using UnityEngine;
using System.Collections;
using CookComputing.XmlRpc;

namespace KingdomsUnity.RPC.XMLRPC.KingdomsHelper
{
    public class XMLRPCKingdomsHelper
    {
        /// <summary>
        /// Member names listed here decide which XMLRPCResponse reader is used for fields whose
        /// type alone does not settle it. Entries added at run time affect every later call.
        /// </summary>
        public static List<string> SingleStructTypes = new List<string> { "shields", "rawparishnames", "parishnamehistory" };
        public static List<string> VectorTableDictionaryTypes = new List<string> { "rawcards", "rawtokens", "tokens", "rawoffers", "rawpacks"};
        public static List<string> VectorListTypes = new List<string> { "sharers", "worlds", "products"};
        public static List<string> IntIntDictionaryTypes = new List<string> { "secondsbetweencards" };

        public XMLRPCKingdomsHelper()
        {
        }


        public static Hashtable StructToHashtable(object cookRequest)
        {
            Hashtable ret = new Hashtable();

            Type type = cookRequest.GetType();
            // Fields without attributes are passed over, so only attribute-tagged fields reach the
            // Hashtable.
            FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            foreach (FieldInfo field in fields)
            {
                try
                {
                    object[] atributes = field.GetCustomAttributes(true);

                    if (atributes.Length > 0)
                    {
	                    foreach (XmlRpcMemberAttribute member in atributes)
	                    {
	                        // A field whose value is null gets no key at all, rather than a null
	                        // entry. If two fields share a member name, the later one overwrites
	                        // the earlier.
	                        if (field.GetValue(cookRequest) != null)
	                        {
	                            ret[member.Member] = field.GetValue(cookRequest);
	                        } 
	                    }
					}
                }
                catch (Exception ex)
                {
                    // Any failure on any field aborts the whole conversion. The type name and the
                    // inner message are kept, but the original exception object is not.
                    throw new Exception("ERROR: Cannot convert type " + cookRequest.GetType().ToString() + " to hashtable - exception : " + ex.Message);
                }
            }
            return ret;
        }

        public static object PopulateCookResponse(XMLRPCResponse response, object cookResponse)
        {
            FieldInfo[] fields = cookResponse.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

            foreach (FieldInfo field in fields)
            {
                object[] atributes = field.GetCustomAttributes(true);

                if (atributes.Length > 0)
                {
                    foreach (XmlRpcMemberAttribute member in atributes)
                    {
                        string memberName = member.Member;
                        try
                        {
                            // Type checks come before the name lists. A string field named
                            // "worlds", for example, is read as a scalar string, not as a vector
                            // list. An int? field is also read through GetScalarInt.
                            if (field.FieldType == typeof(int) || field.FieldType == typeof(int?))
                            {
                                int value = response.GetScalarInt(memberName);
                                field.SetValue(cookResponse, value);
                            }
                            else if (field.FieldType == typeof(string))
                            {
                                string value = response.GetScalarString(memberName);
                                field.SetValue(cookResponse, value);
                            }
                            else if (field.FieldType == typeof(Dictionary<int, int>) || IntIntDictionaryTypes.Contains(memberName))
                            {
                                Dictionary<int, int> value = response.GetIntDictionary(memberName);
                                field.SetValue(cookResponse, value);
                            }
                            else if (VectorTableDictionaryTypes.Contains(memberName))
                            {
                                Dictionary<string, Hashtable> value = response.GetVectorTableDictionary(memberName);
                                field.SetValue(cookResponse, value);
                                UnityEngine.Debug.Log(memberName + ": " + value.ToString());
                            }
                            else if (VectorListTypes.Contains(memberName))
                            {
                                List<Hashtable> value = response.GetVectorList(memberName);
                                field.SetValue(cookResponse, value);
                            }
                            else if (SingleStructTypes.Contains(memberName))
                            {
                                Dictionary<string, object> value = response.GetSingleStruct(memberName);
                                field.SetValue(cookResponse, value);
                            }
                            else if (field.FieldType == typeof(object))
                            {
                                // Members of no fixed shape are kept as they were read.
                                field.SetValue(cookResponse, response.GetValue(memberName));
                            }
                        }
                        catch (Exception)
                        {
                            // Do nothing
                        }
                    }
                }
            }
            // The same instance passed in is returned, now mutated.
            return cookResponse;
        }
    }
}
