/*
 * Contract for loading a Unity object by path and uri, and reporting bundle availability.
 */
using System;
using UnityEngine;

namespace Kingdoms.Unity.Helper
{
    public interface IAssetBundleBehaviour
    {
        UnityEngine.Object GetObject(string path, string uri);
        bool BundlesAvailable();
    }
}
