// A stand-in for UnityEngine.UI and the Standard Assets that the jam's scripts use: not Unity.
namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class Dropdown : Behaviour { public int value; }
    public class InputField : Behaviour { public string text = ""; }
    public class RawImage : Behaviour { public Texture texture; }
}

namespace UnityStandardAssets.Characters.FirstPerson
{
    /// <summary>
    /// Does nothing here; the Standard Assets controller moves the body itself.
    /// </summary>
    public class RigidbodyFirstPersonController : UnityEngine.MonoBehaviour { }
    public class HeadBob : UnityEngine.MonoBehaviour { }
}

namespace UnityStandardAssets.ImageEffects
{
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour { }
}
