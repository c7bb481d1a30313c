using UnityEngine;

namespace Yandere
{
    // The card game (トランプ) played while Main.MiniGameMode is on: member holds the players' character numbers.
    public class TrumpGame : MonoBehaviour
    {
        public int[] member = { -1, -1, -1, -1 };
    }
}
