// Stand-in for Unity: the UnityEngine.Assertions namespace, which the game imports but does not call. Not Unity's code; a plain replacement so the game runs here.
namespace UnityEngine.Assertions
{
    /// <summary>
    /// Empty here, unlike Unity's Assert, which has IsTrue and AreEqual.
    /// </summary>
    public static class Assert
    {
    }
}
