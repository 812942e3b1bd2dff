/*
 * Shows the current move count in a text label, setting it at Start and again on each
 * onMovesChange event.
 */
using UnityEngine;

namespace CardGame
{
    public class CardMovesUI : MonoBehaviour {

        public SpriteText movesText;

        private void Start()
        {
            CardBaseGame.baseCardGame.onMovesChange += OnMovesChange;
            movesText.text = "" + CardBaseGame.baseCardGame.moves;
        }

        protected void OnMovesChange()
        {
            movesText.text = "" + CardBaseGame.baseCardGame.moves;
        }
    }
}
