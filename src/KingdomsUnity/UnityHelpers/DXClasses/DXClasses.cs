/*
 * Declares empty types in two namespaces; only ImageInformation holds data, a Width and a Height.
 */
namespace KingdomsUnity.UnityHelpers.DXClasses
{
    public class ImageInformation
    {
        public int Width;
        public int Height;
    }
    public class IndexBuffer
    {
    }
}

namespace SlimDX.Direct3D9 {
public class PresentParameters {
}

public class Device
{

}
}
namespace KingdomsUnity.UnityHelpers.DXClasses{
    public class Sprite
    {
        
    }
    public class VertexBuffer
    {
    }
}
