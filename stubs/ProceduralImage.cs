// Stand-in for the Procedural Image UI plug-in (UnityEngine.UI.ProceduralImage): the modifier
// base class and its attribute, which the game's corner modifiers derive from.
using System;

namespace UnityEngine.UI.ProceduralImage
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ModifierID : Attribute
    {
        public string Name { get; }
        public ModifierID(string name) { Name = name; }
    }

    public abstract class ProceduralImageModifier : MonoBehaviour
    {
        public abstract Vector4 CalculateRadius(Rect imageRect);
    }
}
