using UnityEngine;

public class ZZWinningLabel : MonoBehaviour {
    
    private ZZGameLogic gameLogic;
    private ZZPlayerManager playerManager;
    
    private UILabel label;
    
    private float flashTimer;
    private float flashTimerMax = 0.3f;
    
    // bool so we don't do any updates
    private bool isTied = true;
    
    private void OnEnable() {
        // Hooked on every enable, as OnDisable removes it.
        ZZAsteroidManager.OnGameOver += OnGameOver;
        gameLogic = ZZCache.gameLogic;
        playerManager = ZZCache.playerManager;
        
        label = GetComponent<UILabel>();
        label.enabled = false;
        
        // if we're not in VS mode, just disable it
        if (!gameLogic.versus) {
            // Deactivating here runs OnDisable at once, so the score hookups below are skipped.
            gameObject.active = false;
            return;
        }
        
        playerManager.player1.OnScoreUpdate += OnScoreUpdate;
        playerManager.player2.OnScoreUpdate += OnScoreUpdate;
    }
    
    private void OnDisable() {
        ZZAsteroidManager.OnGameOver -= OnGameOver;
        playerManager.player1.OnScoreUpdate -= OnScoreUpdate;
        playerManager.player2.OnScoreUpdate -= OnScoreUpdate;
    }
    
    private void Update() {
        // set label to flash when blinking
        if (!isTied) {
            flashTimer -= Time.deltaTime;
            if (flashTimer <= 0) {
                // reset our timer and toggle the label
                label.enabled = !label.enabled;
                flashTimer = flashTimerMax;
            }
        }
    }
    
    private void OnScoreUpdate() {
        // check if player1.score > player2.score
        if (playerManager.player1.score > playerManager.player2.score) {
            // change label transform to the left
            label.text = "[3EBFDD]WINNING";
            // The player 1 colour goes on the right half at X 480. Player 2 goes at -480.
            transform.position = new Vector3(480.0f, transform.position.y, transform.position.z);          
            isTied = false;
        } else if (playerManager.player1.score < playerManager.player2.score) {
            // change label to right
            label.text = "[C66223]WINNING";
            transform.position = new Vector3(-480.0f, transform.position.y, transform.position.z);
            isTied = false;
        } else {
            isTied = true;
            label.enabled = false;
        }
    }
    
    private void OnGameOver() {
        // check if player1.score > player2.score
        if (playerManager.player1.score > playerManager.player2.score) {
            // change label transform to the left
            label.text = "[3EBFDD]WINNER!";
            transform.position = new Vector3(480.0f, transform.position.y, transform.position.z);          
            isTied = false;
        } else if (playerManager.player1.score < playerManager.player2.score) {
            // change label to right
            label.text = "[C66223]WINNER!";
            transform.position = new Vector3(-480.0f, transform.position.y, transform.position.z);
            isTied = false;
        }
    }
}
