/*
 * Turns touches into movement and jump state kept in static fields, so every instance and caller
 * shares one drag finger and one jump finger. A touch that begins in the lower third of the screen
 * starts a drag. A touch that begins while dragging and not jumping becomes the jump. The drag
 * finger's x across the arrow sprite sets moveDirection, and lifting either finger clears its
 * flag.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TouchInterpreter : MonoBehaviour{

  public static bool dragging;
  public static float moveDirection;
  public static Vector2 dragPosition;
  public static bool jumping;

  public static int dragFingerId = -1;
  public static int jumpFingerId = -1;
  public Game game;

  public virtual void Start(){
    dragging = false;
    jumping = false;
  }

  public virtual void setGame(Game game){
    this.game = game;
  }

  public virtual void Update(){
    foreach (Touch touch in Input.touches){
      // The else belongs to the !dragging check, so a new touch can start a jump only while a drag
      // is already held.
      if (touch.phase == TouchPhase.Began)
        if (!dragging){
          if (touch.position.y < Screen.currentResolution.height/3){
            dragging = true;
            dragFingerId = touch.fingerId;
          }
        }
        else
          if (dragging && !jumping){
            jumping = true;
            jumpFingerId = touch.fingerId;
          }

      if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved){
        if (dragFingerId == touch.fingerId){
          dragPosition = touch.position;
					  
          if (game != null){
            float distance = game.arrowSprite.width;
            float x = game.arrowSprite.position.x;
		  
            // The sprite's left edge maps to π and its right edge to 0, with positions outside it
            // clamped; a touch at the middle gives π/2.
            float arrowX = 1-Mathf.Clamp01((touch.position.x - x)/distance);
            moveDirection = arrowX * Mathf.PI;
          }
        }
      }
      if (touch.phase == TouchPhase.Canceled || touch.phase == TouchPhase.Ended){
        if (dragFingerId == touch.fingerId)
          dragging = false;
        else
          if (jumpFingerId == touch.fingerId)
            jumping = false;
      }
    }
  }

  public virtual bool isMoving(){
    return dragging;
  }

  public virtual float getMoveDirection(){
    return moveDirection;
  }

  public virtual bool isJumping(){
    return jumping;
  }

  public virtual Vector2 getDragPosition(){
    return dragging ? dragPosition : new Vector2(-500, -500);
  }
}
