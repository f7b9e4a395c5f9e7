/*
 * Checks that a status posted through the observer extension methods reaches a listener that
 * survived a scene load and sets the global game status. A listener destroyed by that load does
 * not run its callback. Each listener registers in Awake.
 */
using ObserverFramework;
using UnityEngine;
using Xunit;

public class ObserverTests
{
    class Listener : MonoBehaviour
    {
        public GameStatus? heard;
        void Awake() { this.RegisterListener(EventID.GameStatus, (sender, param) => heard = (GameStatus)param); }
    }

    [Fact]
    public void PostedStatusReachesLiveListenersAndSkipsOnesDestroyedByASceneLoad()
    {
        using var game = new TestGame();
        Listener gone = new GameObject("Gone").AddComponent<Listener>();
        Listener live = new GameObject("Live").AddComponent<Listener>();
        Object.DontDestroyOnLoad(live);
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scene_Manager.SceneMenu);

        live.PostEvent(EventID.GameStatus, GameStatus.Pause);

        // Unity's overloaded == reports the destroyed component as null, while its C# field can
        // still be read to prove the callback never ran.
        Assert.True(gone == null);
        Assert.Null(gone.heard);
        Assert.Equal(GameStatus.Pause, live.heard);
        Assert.Equal(GameStatus.Pause, Global_Settings.s_GameStatus);
    }
}
