using UnityEngine;

namespace Plugin
{
    /// <summary>
    /// The iOS leaderboard service. Only its field in GameServiceController refers to it.
    /// </summary>
    public class GameCenter : MonoBehaviour
    {
    }
}
