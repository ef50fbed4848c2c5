/*
 * A sprite that tells the shared KidCareSystem when it is picked up and dropped. While dragged it
 * follows the mouse, and on release it eases back to where it started. Touching a tagged zone with
 * a matching item type triggers an action. Start caches the system, the sprite's sorting order and
 * the start position, which later callbacks use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragDropScript : MonoBehaviour
{
    public Item_Type item;


    public bool Draggable;
    public Vector2 DragPosOffset;
    public Vector3 InitialPos;

    private float MousePositionOffsetZ;
    private int OwnLayerOrder;

    private KidCareSystem KidCare;
    void Start()
    {
        KidCare = KidCareSystem.ins;
        if (GetComponent<SpriteRenderer>())
        {
            OwnLayerOrder = GetComponent<SpriteRenderer>().sortingOrder;
        }
        if(Draggable)
        {
            // A kinematic, gravity-free, rotation-locked body lets the trigger callbacks fire
            // without physics moving the object.
            if (!GetComponent<Rigidbody2D>())
            {
                gameObject.AddComponent<Rigidbody2D>();
                GetComponent<Rigidbody2D>().gravityScale = 0;
                GetComponent<Rigidbody2D>().isKinematic = true;
                GetComponent<Rigidbody2D>().fixedAngle = true;
            }
            // Mouse events need a collider, so a box is added only when none of the three shapes
            // exists.
            if(!GetComponent<BoxCollider2D>() && !GetComponent<PolygonCollider2D>() && !GetComponent<CircleCollider2D>())
            {
                 gameObject.AddComponent<BoxCollider2D>();
            }
        }
        
        InitialPos = transform.localPosition;
        // Depth from the camera, so that ScreenToWorldPoint maps the cursor onto the object's own
        // plane.
        MousePositionOffsetZ = transform.position.z - Camera.main.transform.position.z;
    }
    private void OnMouseDown()
    {
        KidCare.CheckWhatIsPickedOrDropped(item,false);
        if (GetComponent<SpriteRenderer>())
        {
            // Sorting order 2 draws the held object above others until release restores
            // OwnLayerOrder.
            GetComponent<SpriteRenderer>().sortingOrder = 2;
        }
    }
    private void OnMouseUp()
    {
        if(Draggable)
        {
           StartCoroutine(ButtonBackOnPosition());
        }
        else if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().sortingOrder = OwnLayerOrder;
        }
        
    }
    private void OnMouseDrag()
    {
       if(Draggable)
       {
            Vector3 MousePosition =  new Vector3(Input.mousePosition.x, Input.mousePosition.y, MousePositionOffsetZ);
            Vector3 ObjMousePos = Camera.main.ScreenToWorldPoint(MousePosition);            
            // Each drag event covers 80% of the gap before adding the offset: x 0, cursor 10,
            // offset 0 gives 8.
            transform.localPosition = new Vector3(Mathf.Lerp(transform.localPosition.x, ObjMousePos.x, 0.8f) + DragPosOffset.x,
                                      Mathf.Lerp(transform.localPosition.y, ObjMousePos.y, 0.8f) + DragPosOffset.y, -2);
       }

    }
    IEnumerator ButtonBackOnPosition()
    {
        // The drop is reported at once, before the return movement.
        KidCare.CheckWhatIsPickedOrDropped(item,true);
        if (Draggable)
        {
            // Each frame closes a 5×deltaTime fraction of the gap, stopping within 0.01.
            while (Vector3.Distance(transform.localPosition, InitialPos) >= .01f)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, InitialPos, Time.smoothDeltaTime * 5f);
                yield return 0;
              
            }
        }
        if (GetComponent<SpriteRenderer>())
        {
            GetComponent<SpriteRenderer>().sortingOrder = OwnLayerOrder;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // && binds before ||, so ForToys accepts Toy or Milk and ForFood accepts Bones or Cake.
        if(other.gameObject.tag == "ForToys" && (item ==Item_Type.Toy || item == Item_Type.Milk) || other.gameObject.tag == "ForFood" && (item == Item_Type.Bones || item == Item_Type.Cake))
        { 
            KidCare.PerformAction(item,this);
        }
    }

}
