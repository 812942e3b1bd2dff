using UnityEngine;
using System.Collections.Generic;

namespace CardGame
{
    public class CardInstance : MonoBehaviour, CardActionTarget
    {

        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //  VARIABLES
        ////////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// The type of card this instance represents.
        /// </summary>
        public CardType type;

        /////////////////
        // Motion
        /////////////////

        /// <summary>
        /// The speed at which this card moves to spot.
        /// </summary>
        public float moveSpeed;
        /// <summary>
        /// The speed at which this card rotates to spot.
        /// </summary>
        public float rotateSpeed;
        /// <summary>
        /// Squared distance from the card to its stack position, refreshed each frame by
        /// CardMotionUpdate while the card is attached and not dragged; isClickable compares it
        /// with maxHomeDist.
        /// </summary>
        protected float distToSpotSqr;

        /// <summary>
        /// Only the sorting layer of this renderer is used; a card switches to it while gliding so
        /// it draws above resting cards.
        /// </summary>
        public SpriteRenderer movingLayer;
        /// <summary>
        /// Only the sorting layer of this renderer is used; dragged cards switch to it so they draw
        /// above everything else.
        /// </summary>
        public SpriteRenderer grabbedLayer;

        /////////////////
        // Visuals
        /////////////////

        protected bool faceUp;
        /// <summary>
        /// Facing Up or not.
        /// </summary>
        public bool facingUp
        {
            get { return faceUp; }
            // The setter never assigns faceUp directly; it goes through Flip, so setting the
            // current value again plays no sound.
            set { Flip(value ? CardFlip.up : CardFlip.down); }
        }
        /// <summary>
        /// Which face the sprite shows right now. It lags behind faceUp until the flip animation
        /// has squashed the card to zero width.
        /// </summary>
        protected bool visualFaceUp;

        /// <summary>
        /// Flip visual multiplier.
        /// </summary>
        public Vector3 flipVector;
        /// <summary>
        /// Speed at which card flips.
        /// </summary>
        public float flipSpeed;
        /// <summary>
        /// Rotational effect while moving.
        /// </summary>
        public float rotationEffect;

        /// <summary>
        /// Is this card being hidden.
        /// </summary>
        public bool hidden;
        /// <summary>
        /// Speed at which this card goes to hidden.
        /// </summary>
        public float hideFadeSpeed;

        /// <summary>
        /// The current spot the card is attached to.
        /// </summary>
        public CardSpot currentSpot;
        /// <summary>
        /// Position of this card in currentSpot.cardStack, written only by UpdateCardInStack. It is
        /// also the renderer's sortingOrder and decides which overlapping card wins a hit test.
        /// </summary>
        protected int _stackIndex;
        protected Vector3 stackPositionOffset;
        protected Vector3 stackRotationOffset;

        public int stackIndex { get { return _stackIndex; } }

        public SpriteRenderer cardRenderer;

        /// <summary>
        /// Collider for main clickable area.
        /// </summary>
        public Collider2D cardCollider;
        /// <summary>
        /// Collider for easy clicking.
        /// </summary>
        public Collider2D cardEasyCollider;

        /// <summary>
        /// Sorting layer captured in Awake, restored when a drag ends or the card comes to rest.
        /// </summary>
        protected int defaultSpriteLayer;
        /// <summary>
        /// Is the mouse currently over this card.
        /// </summary>
        protected bool hoveredOver;
        protected bool visualHoveredOver;
        /// <summary>
        /// Current visual scale.
        /// </summary>
        protected Vector3 currentHoverOverScale;
        /// <summary>
        /// The scale multiplier to increasing card on hover over.
        /// </summary>
        public Vector3 hoverOverScale;
        /// <summary>
        /// Speed at which the scale of the card goes to the hover over scale.
        /// </summary>
        public float hoverOverScaleSpeed;

        /// <summary>
        /// Compared directly with distToSpotSqr, so it is in squared world units: a value of 0.25
        /// lets a card be clicked within 0.5 units of its place.
        /// </summary>
        public float maxHomeDist;

        public bool isClickable
        {
            get
            {
                // A card still gliding home can't be clicked, except while its double-click window
                // is open, so a fast second click on a card that is already moving still counts.
                return !beingDragged && (doubleClickTimer > 0 || distToSpotSqr <= maxHomeDist);
            }
        }

        /// <summary>
        /// A reference to the player that is inputting info to this card.
        /// </summary>
        protected int cardInputID;

        /// <summary>
        /// How long a player has to hold down the mouse before a card picks up.
        /// </summary>
        public float pickUpTime;
        /// <summary>
        /// How long left before this card "picks up".
        /// </summary>
        protected float pickUpTimer;

        /// <summary>
        /// Time between clicking on a card to activate it and releasing the mouse button.
        /// </summary>
        public float singleClickTime;
        /// <summary>
        /// Time until "single click" becomes inactive.
        /// </summary>
        protected float singleClickTimer;

        /// <summary>
        /// Two singles click in this amount of time is a double click.
        /// </summary>
        public float doubleClickTime;
        /// <summary>
        /// How long there is left to effectively double click the card.
        /// </summary>
        protected float doubleClickTimer;

        /// <summary>
        /// Set when a move or drag ends; cleared once the end-of-move sound plays, so the sound
        /// plays once per arrival.
        /// </summary>
        protected bool moveSound;
        /// <summary>
        /// The distance left at which the end move sound will start playing.
        /// </summary>
        public float moveEndSoundPreDist;

        public bool beingDragged;


        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //  UNITY FUNCTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Run when script is added to gameobject.
        /// </summary>
        protected void Awake()
        {
            // A card placed in the scene with a spot already set joins that stack at startup.
            // AddCardToStack without force can refuse the card while currentSpot still points at
            // the spot.
            if(currentSpot!=null)
                currentSpot.AddCardToStack(this);
            defaultSpriteLayer = cardRenderer.sortingLayerID;
            currentHoverOverScale = Vector3.one;

            // The flip animation scales x from 1 to 0 and back; it has to start at 1 or the first
            // frames would draw the card squashed.
            flipVector = Vector3.one;
        }

        /// <summary>
        /// Run every frame.
        /// </summary>
        protected void Update()
        {
            CardUpdate();
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //  PUBLIC FUNCTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Move this card to a new spot if possible.
        /// </summary>
        /// <param name="newSpot">New spot to attempt to move to.</param>
        public bool MoveCardToSpot(CardSpot newSpot)
        {
            return MoveCardToSpot(newSpot, false);
        }
        /// <summary>
        /// Move this card to a new spot if possible.
        /// </summary>
        /// <param name="newSpot">New spot to attempt to move to.</param>
        /// <param name="instant">Does this go to the spot instantly?</param>
        public bool MoveCardToSpot(CardSpot newSpot, bool instant) { return MoveCardToSpot(newSpot, instant, false, true); }
        /// <summary>
        /// Move this card to a new spot if possible.
        /// </summary>
        /// <param name="newSpot">New spot to attempt to move to.</param>
        /// <param name="instant">Does this go to the spot instantly?</param>
        /// <param name="force">Should the card forcefully be moved?</param>
        public bool MoveCardToSpot(CardSpot newSpot, bool instant, bool force, bool sound)
        {
            return MoveCardToSpot(newSpot, instant, force, sound, true);
        }
        /// <summary>
        /// Move this card to a new spot if possible.
        /// </summary>
        /// <param name="newSpot">New spot to attempt to move to.</param>
        /// <param name="instant">Does this go to the spot instantly?</param>
        /// <param name="force">Should the card forcefully be moved?</param>
        public bool MoveCardToSpot(CardSpot newSpot, bool instant, bool force, bool sound, bool soundBegin)
        {
            // False for a missing spot or the same spot. Without force, the target's CanAddCard
            // can refuse, and the card then stays where it was.
            if(newSpot == null || newSpot == currentSpot || (!force && !newSpot.CanAddCard(this)))
                return false;
            // Leave the old stack first, so that stack re-lays its remaining cards before this one
            // joins the new stack.
            if(currentSpot != null)
                currentSpot.RemoveCardFromStack(this);
            currentSpot = newSpot;
            // force is passed on, so a forced move skips the capacity and placement checks a
            // second time.
            currentSpot.AddCardToStack(this, force);
            moveSound = sound;
            if(soundBegin && moveSound && type.startMoveSound != null)
                type.startMoveSound.Play();
            if(instant)
            {
                // AddCardToStack has just set stackPositionOffset through UpdateCardInStack, so
                // the card can snap straight to its final place.
                transform.position = currentSpot.transform.position + stackPositionOffset;
                transform.eulerAngles = currentSpot.transform.eulerAngles + stackRotationOffset;
            }
            return true;
        }

        public void UpdateCardInStack(int index, Vector3 newPosOffset, Vector3 newRotOffset)
        {
            // Stack index doubles as sortingOrder, so higher cards in the stack draw on top.
            cardRenderer.sortingOrder = index;
            _stackIndex = index;
            stackPositionOffset = newPosOffset;
            stackRotationOffset = newRotOffset;
        }
        /// <summary>
        /// Called by CardSpot after every card's offsets are set, to squeeze a stack that is too
        /// tall into maxHeight.
        /// </summary>
        public void MultiplyStackOffset(float multY, float multX)
        {
            stackPositionOffset.y *= multY;
            stackPositionOffset.x *= multX;
        }

        /// <summary>
        /// Set the type of card this instance represents.
        /// </summary>
        /// <param name="type">Type to be applied.</param>
        public void SetType(CardType type)
        {
            this.type = type;
            // Shows the face that matches faceUp at once. This doesn't trigger the flip animation.
            cardRenderer.sprite = faceUp ? type.frontSprite : type.backSprite;
        }

        /// <summary>
        /// Get the card component of this target.
        /// </summary>
        /// <returns>Card component.</returns>
        public CardInstance GetTargetCard()
        {
            return this;
        }

        public bool isTopCard
        {
            // Needs a currentSpot. A card with no spot throws here.
            get { return stackIndex == currentSpot.cardStack.Count - 1; }
        }

        /// <summary>
        /// Flip the card one way or another or switch back if nothing was applied.
        /// </summary>
        /// <param name="flip">The flip to be applied.</param>
        public void Flip(CardFlip flip)
        {
            Flip(flip, true);
        }

        /// <summary>
        /// Flip the card one way or another or switch back if nothing was applied.
        /// </summary>
        /// <param name="flip">The flip to be applied.</param>
        public void Flip(CardFlip flip, bool sound)
        {
            switch(flip)
            {
            case CardFlip.up:
                // Flipping to the face it already shows changes nothing and mutes the sound.
                // Toggle always changes the face and keeps the sound.
                if(!faceUp)
                    faceUp = true;
                else
                    sound = false;
                break;
            case CardFlip.down:
                if(faceUp)
                    faceUp = false;
                else
                    sound = false;
                break;
            case CardFlip.toggle:
                faceUp = !faceUp;
                break;
            }
            if(sound && type.flipSound != null)
                type.flipSound.Play();
        }

        /// <summary>
        /// Trigger the mouse hovering over this card.
        /// </summary>
        public void HoverOver()
        {
            if(!hoveredOver)
            {
                hoveredOver = true;

                // The hovered state is always recorded; the spot only decides whether the card
                // grows visibly, for example only the top card of a topOnly stack.
                if(currentSpot.AllowVisualHoverOver(this))
                    visualHoveredOver = true;
            }
        }

        /// <summary>
        /// Trigger the mouse moving off this card.
        /// </summary>
        public void HoverOff()
        {
            if(hoveredOver)
            {
                hoveredOver = false;
                visualHoveredOver = false;
            }
        }

        public void ClickDownCard(int inputID)
        {
            //Check for double click
            if(doubleClickTimer > 0 && cardInputID == inputID)
            {
                CardBaseGame.baseCardGame.DoubleClick(this);
                doubleClickTimer = 0;
            }
            else
            {
                cardInputID = inputID;
                singleClickTimer = singleClickTime;
                pickUpTimer = pickUpTime;
                // The window opens only if the game allows double clicks on this card. Otherwise
                // doubleClickTimer stays at 0, and a later press never counts as a double click.
                if(CardBaseGame.baseCardGame.CanDoubleClick(this))
                {
                    doubleClickTimer = doubleClickTime;
                }
            }
        }

        /// <summary>
        /// Update the card input trigger logic. This will apply events to rater than listen.
        /// </summary>
        protected void CardInputUpdate()
        {
            // Releasing while either timer runs ends both. It is a click only if the pointer is
            // still on the card and the short click window hasn't passed. This always reads the
            // mouse button, touch or not.
            if(singleClickTimer > 0 || pickUpTimer > 0)
            {           
                if(Input.GetMouseButtonUp(0))
                {
                    if(hoveredOver && singleClickTimer > 0)
                    {
                        type.ClickedCard(this);
                        currentSpot.ClickedCardInStack(this);
                    }

                    singleClickTimer = 0f;
                    pickUpTimer = 0f;
                }
            }

            if(singleClickTimer > 0)
                singleClickTimer -= Time.deltaTime;
            if(pickUpTimer > 0)
            {
                pickUpTimer -= Time.deltaTime;
                // Holding past pickUpTime asks the spot for the cards to lift. The spot may return
                // an empty list, and PickUpCards then ignores it.
                if(pickUpTimer <= 0)
                {
                    CardBaseGame.playerInput.PickUpCards(cardInputID, currentSpot.TryPickUpCard(this));
                }
            }
            if(doubleClickTimer > 0)
                doubleClickTimer -= Time.deltaTime;
        }


        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //  STACK FUNCTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////////

        public void StartDragging(int i)
        {
            HoverOff();
            beingDragged = true;
            
            cardRenderer.sortingLayerID = grabbedLayer.sortingLayerID;
            // Only the first card of a dragged stack plays the start sound, so lifting a stack
            // plays it once.
            if(i == 0 && type.startMoveSound != null)
                type.startMoveSound.Play();
        }

        public void EndDragging(int i)
        {
            beingDragged = false;
            cardRenderer.sortingLayerID = defaultSpriteLayer;

            // Only the first card is set up to play the landing sound when it gets home.
            if(i == 0)
                moveSound = true;
        }

        public bool DropCardStack(List<CardInstance> instanceStack, bool sound)
        {
            // The card type is told about the drop first, then the spot holding this card decides
            // whether it takes the stack.
            type.DropCardStack(this, instanceStack);
            return currentSpot.DropCardStack(instanceStack, sound);
        }

        ////////////////////////////////////////////////////////////////////////////////////////////////////////
        //  CARD UPDATE FUNCTIONS
        ////////////////////////////////////////////////////////////////////////////////////////////////////////
            
        protected void CardUpdate()
        {
            // Motion runs before input, so isClickable reads a distance from this frame.
            CardMotionUpdate();
            CardVisibleUpdate();

            CardInputUpdate();
        }

        protected void CardVisibleUpdate()
        {
            //Update hover scale
            if(visualHoveredOver && currentHoverOverScale != hoverOverScale)
                currentHoverOverScale = Vector3.MoveTowards(currentHoverOverScale, hoverOverScale, hoverOverScaleSpeed * Time.deltaTime);
            else if(!visualHoveredOver && currentHoverOverScale != Vector3.one)
                currentHoverOverScale = Vector3.MoveTowards(currentHoverOverScale, Vector3.one, hoverOverScaleSpeed * Time.deltaTime);

            //Update flip scale
            if(visualFaceUp != facingUp)
            {
                // First half of a flip: squash the width to 0, then swap the sprite. The next
                // frames widen it back to 1, so the face change is hidden at zero width.
                flipVector.x = Mathf.MoveTowards(flipVector.x, 0f, flipSpeed * Time.deltaTime);
                if(flipVector.x == 0f)
                {
                    visualFaceUp = facingUp;
                    cardRenderer.sprite = facingUp ? type.frontSprite : type.backSprite;
                }
            }
            else if(flipVector != Vector3.one)
                flipVector.x = Mathf.MoveTowards(flipVector.x, 1f, flipSpeed * Time.deltaTime);

            Vector3 scale = cardRenderer.transform.localScale;
            // Hover scale and flip squash multiply. The z scale is left as it was.
            scale.x = currentHoverOverScale.x * flipVector.x;
            scale.y = currentHoverOverScale.y * flipVector.y;
            if(cardRenderer.transform.localScale != scale)
                cardRenderer.transform.localScale = scale;

            if(hidden && cardRenderer.color != Color.black)
                cardRenderer.color = Color.Lerp(cardRenderer.color, Color.black, hideFadeSpeed * Time.deltaTime);
            else if(!hidden && cardRenderer.color != Color.white)
                cardRenderer.color = Color.Lerp(cardRenderer.color, Color.white, hideFadeSpeed * Time.deltaTime);
        }

        protected void CardMotionUpdate()
        {
            Quaternion endRot = transform.rotation;
            if(currentSpot != null && !beingDragged)
            {
                Vector3 endPos = currentSpot.transform.position + stackPositionOffset;
                Vector3 rot = currentSpot.transform.eulerAngles + stackRotationOffset;

                // Tilts the card in proportion to how far it still has to travel sideways, so it
                // leans while sliding and straightens on arrival.
                rot.z += rotationEffect * (endPos.x - transform.position.x);
                endRot = Quaternion.Euler(rot);

                distToSpotSqr = (transform.position - endPos).sqrMagnitude;
                // Within 0.001 squared units (about 0.03 units) the card counts as arrived and
                // drops back to its default layer. It is not snapped to the exact spot.
                if(distToSpotSqr > 0.001f)
                {
                    transform.position = Vector3.Lerp(transform.position, endPos, moveSpeed*Time.deltaTime);
                    cardRenderer.sortingLayerID = movingLayer.sortingLayerID;
                }
                else
                {
                    cardRenderer.sortingLayerID = defaultSpriteLayer;
                }

                // Squares moveEndSoundPreDist to compare with the squared distance, so the landing
                // sound starts a little before arrival.
                if(moveSound && distToSpotSqr <= moveEndSoundPreDist * moveEndSoundPreDist)
                {
                    moveSound = false;
                    if(type.endMoveSound != null)
                        type.endMoveSound.Play();
                }
            }
            // Rotation runs even without a spot or while dragged. endRot then equals the current
            // rotation, so nothing changes.
            if(transform.rotation != endRot)
                transform.rotation = Quaternion.Lerp(transform.rotation, endRot, rotateSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Destroy this card.
        /// </summary>
        public void DestroyCard()
        {
            // Deactivating, not destroying, returns the card to CardManager's pool for GetNewCard
            // to reuse. It leaves its spot's cardStack first.
            if(currentSpot != null)
                currentSpot.RemoveCardFromStack(this);
            currentSpot = null;
            gameObject.SetActive(false);
        }
    }
}
