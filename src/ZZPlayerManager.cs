/*
 * Registers itself in ZZCache and passes game-over calls on to the players. In single-player Start
 * deactivates player 2, and GameOverBlast and GameOverDisablePlayerControl reach player 2 only in
 * multiplayer. The multiplayer flag is read from ZZCache.gameLogic.
 */
using UnityEngine;

public class ZZPlayerManager : MonoBehaviour {

    public ZZPlayer player1;
    public ZZPlayer player2;

    void Awake() {
        ZZCache.playerManager = this;
    }

    // Use this for initialization
    void Start() {
        if (!ZZCache.gameLogic.multiplayer) {
            player2.gameObject.SetActiveRecursively(false);
        }
    }

    public void GameOverBlast() {
        player1.GameOverBlast();

        if (ZZCache.gameLogic.multiplayer) {
            player2.GameOverBlast();
        }
    }

    public void GameOverDisablePlayerControl() {
        player1.GameOverDisablePlayerControl();

        if (ZZCache.gameLogic.multiplayer) {
            player2.GameOverDisablePlayerControl();
        }
    }
}
