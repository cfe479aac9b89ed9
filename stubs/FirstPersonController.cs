// Stand-in for the first-person controller of Unity's Standard Assets: it reads no input and moves
// nothing; the game only turns it on and off.
namespace UnityStandardAssets.Characters.FirstPerson
{
    public class FirstPersonController : UnityEngine.MonoBehaviour
    {
    }
}
