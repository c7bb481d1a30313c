using UnityEngine;

namespace Yandere
{
    // A sand spot that can be dug and filled (DigFill): count is how far it is dug, flag is true once fully dug.
    public class Suna : MonoBehaviour
    {
        public int count;
        public bool flag;
    }
}
