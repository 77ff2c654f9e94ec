/*
 * Moves the object by raw Horizontal and Vertical input, then casts two rays to the right, from
 * collisionRayUpOffset and collisionRayDownOffset. It snaps flush against a hit whose tag or layer
 * is in collidingTagList or collidingLayerList. RaycastCollideHorizontal does the cast and the
 * snap, HitTagOrLayerObject filters the hit, and IsRighted reports the result each frame. A second
 * translation uses moveDirection, which CalculateMoveDirection always sets to zero. DebugRays
 * draws the left and right ray pairs when showDebugRays is on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player: MonoBehaviour
{  
  public bool showDebugRays;
  public string playerLayerName;
  public List<string> collidingTagList;
  public List<string> collidingLayerList;

  /// <summary>
  /// Each ray reaches past the renderer's half-width by this depth; with extents.x 0.5 and a depth
  /// of 0.1, a ray is 0.6 long.
  /// </summary>
  public float collisionRayDepthLeft = 0.1f;
  public float collisionRayDepthRight = 0.1f;
  public Vector2 collisionRayUpOffset = Vector2.zero;
  public Vector2 collisionRayDownOffset = Vector2.zero;

  public bool IsRighted{get;private set;}

  Vector2 moveDirection = Vector2.zero;
  public float speed = 1;

  void Update()
  {
    float x = Input.GetAxisRaw("Horizontal");
    float y = Input.GetAxisRaw("Vertical");

    // Normalizing turns diagonal input (1, 1) into about (0.707, 0.707), so diagonals are no
    // faster than straight moves; zero input stays zero.
    var direction = new Vector2(x, y).normalized;

    transform.Translate(direction * speed * Time.deltaTime);

    // Runs after the input move so the snap can push the player back out within the same frame.
    // IsRighted holds this frame's wall contact.
    IsRighted = false;
    if(RaycastCollideHorizontal(Vector2.right))
    {
      IsRighted = true;
    }
    
    CalculateMoveDirection();
    // moveDirection is zero here, so this moves nothing.
    transform.Translate(moveDirection * Time.deltaTime);

    if(showDebugRays)
    {
      DebugRays();
    }
  }

  /// <summary>
  /// Draws the same upper and lower rays as the casts, for both sides: left in blue with the left
  /// depth, right in white with the right depth.
  /// </summary>
  void DebugRays()
  {
    var debugRayLeftUpper = new Ray2D((Vector2)transform.position + collisionRayUpOffset, -Vector2.right);   
    var debugRayLeftBottom = new Ray2D((Vector2)transform.position + collisionRayDownOffset, -Vector2.right);

    var debugRayRightUpper = new Ray2D((Vector2)transform.position + collisionRayUpOffset, Vector2.right);   
    var debugRayRightBottom = new Ray2D((Vector2)transform.position + collisionRayDownOffset, Vector2.right);

    Debug.DrawLine(debugRayLeftUpper.origin, debugRayLeftUpper.origin - new Vector2(GetComponent<Renderer>().bounds.extents.x + collisionRayDepthLeft, 0), Color.blue);
    Debug.DrawLine(debugRayLeftBottom.origin, debugRayLeftBottom.origin - new Vector2(GetComponent<Renderer>().bounds.extents.x + collisionRayDepthLeft, 0), Color.blue);

    Debug.DrawLine(debugRayRightUpper.origin, debugRayRightUpper.origin + new Vector2(GetComponent<Renderer>().bounds.extents.x + collisionRayDepthRight, 0), Color.white);
    Debug.DrawLine(debugRayRightBottom.origin, debugRayRightBottom.origin + new Vector2(GetComponent<Renderer>().bounds.extents.x + collisionRayDepthRight, 0), Color.white);
  }

  bool RaycastCollideHorizontal(Vector2 direction)
  {
    // Any direction other than exactly Vector2.right is treated as left, both for the sign and for
    // the depth.
    var directionNormalized = direction == Vector2.right ? 1 : -1;
    var collisionRayDepth = direction == Vector2.right ? collisionRayDepthRight : collisionRayDepthLeft;

    RaycastHit2D hitUpper;
    RaycastHit2D hitLower;
    // With no layer name, the casts use no layer mask.
    if(playerLayerName.Length == 0)
    {
      hitUpper = Physics2D.Raycast((Vector2)transform.position + collisionRayUpOffset, direction, GetComponent<Renderer>().bounds.extents.x + collisionRayDepth);
      hitLower = Physics2D.Raycast((Vector2)transform.position + collisionRayDownOffset, direction, GetComponent<Renderer>().bounds.extents.x + collisionRayDepth);
    }
    else
    {
      // An unknown layer is only logged, and the casts still run. The mask takes every layer but
      // the player's, so the rays skip the player's own collider.
      if(LayerMask.NameToLayer(playerLayerName) == -1)
      {
        Debug.LogError("[Jump Physics] Player Layer Name is not a real layer.");
      }

      hitUpper = Physics2D.Raycast((Vector2)transform.position + collisionRayUpOffset, direction, GetComponent<Renderer>().bounds.extents.x + collisionRayDepth, ~(1 << LayerMask.NameToLayer(playerLayerName)));
      hitLower = Physics2D.Raycast((Vector2)transform.position + collisionRayDownOffset, direction, GetComponent<Renderer>().bounds.extents.x + collisionRayDepth, ~(1 << LayerMask.NameToLayer(playerLayerName)));
    }

    // The upper ray wins. The lower one is tested only when the upper ray hit nothing, so an upper
    // hit on an unlisted object returns false even if the lower ray hits a listed one.
    if(hitUpper.collider != null)
    {
      if(HitTagOrLayerObject(hitUpper.collider.gameObject))
      {
        // With Vector2.right the sign is 1. A hit at x=5 with extents.x=0.5 puts the centre at
        // x=4.5, flush against the wall.
        transform.position = new Vector2(hitUpper.point.x + -directionNormalized * GetComponent<Renderer>().bounds.extents.x, transform.position.y);
                
        return true;
      }
    }
    else if(hitLower.collider != null)
    {
      if(HitTagOrLayerObject(hitLower.collider.gameObject))
      {
        transform.position = new Vector2(hitLower.point.x + -directionNormalized * GetComponent<Renderer>().bounds.extents.x, transform.position.y);
        
        return true;
      }
    }

    return false;
  }

  void CalculateMoveDirection()
  {
    moveDirection = Vector2.zero;
  }

  /// <summary>
  /// Tags are checked first, then layer names. The first match returns true, and empty lists match
  /// nothing.
  /// </summary>
  bool HitTagOrLayerObject(GameObject collisionObject)
  {
    if(collidingTagList.Count > 0)
    {
      foreach(string tag in collidingTagList)
      {
        if(collisionObject.CompareTag(tag))
          return true;
      }
    }

    var objectLayer = collisionObject.layer;

    if(collidingLayerList.Count > 0)
    {
      foreach(string layer in collidingLayerList)
      {
        // Layers are compared by name, so an entry must match the layer's name exactly.
        if(LayerMask.LayerToName(objectLayer) == layer) 
          return true;
      }
    }

    return false;
  }
}
