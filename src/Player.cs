/*
 * Controls the player. Start takes its colors from the Controller.control materials, and each
 * Update moves it between three lanes on W and S while canMove is true. While combo is above zero,
 * it gathers up to combo crowd colliders on layer 8 inside a box near it and parents them to
 * itself, so they follow lane jumps. When combo returns to zero, all gathered fans are released.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public GameObject thisBody;
    public GameObject thisHair;
    public GameObject thisSkin;

    /// <summary>
    /// Fans currently attached; a fan is only added while Count is below combo.
    /// </summary>
    List<GameObject> crowd = new List<GameObject>();
    float yOffset = 1;
    int lane = 0; //-1 0 1, bottom mid top

    /// <summary>
    /// Position is lane * laneOffset + (0, yOffset, 0): lane 1 gives (0, 6, 6), lane 0 gives (0, 1,
    /// 0) and lane -1 gives (0, -4, -6).
    /// </summary>
    Vector3 laneOffset = new Vector3(0, 5, 6); // 6 offset distance between each lane


    public int combo = 0;

    bool canMove = true;

    bool yoMama = true;

    Vector3 boxOffset;
    
    private void Start()
    {
        transform.position = new Vector3(0, yOffset, 0); //spawn at middle ALWAYS lane = 0
        combo = 0;
        thisBody.GetComponent<Renderer>().material.color = Controller.control.body.color;
        thisHair.GetComponent<Renderer>().material.color = Controller.control.hair.color;
        thisSkin.GetComponent<Renderer>().material.color = Controller.control.skin.color;
    }

    private void Update()
    {
     
        if(canMove == true)
        {
            // If W and S are both pressed in one frame, S is checked second and wins.
            float laneStep = 0;
            if (Input.GetKeyDown(KeyCode.W))
            {
                laneStep = 1;
            }
            if (Input.GetKeyDown(KeyCode.S))
            {
                laneStep = -1;
            }
            
            if(laneStep == -1)
            {

                if (lane == -1)
                {

                }
                else
                {
                    lane--;
                    transform.position = (lane * laneOffset) + new Vector3(0, yOffset, 0); // move 1 lane down
                }

                
            }else if(laneStep == 1)
            {
                if (lane == 1)
                {

                }else
                {

                    lane++;
                    transform.position = (lane * laneOffset) + new Vector3(0, yOffset, 0); //move 1 lane up
                }
                
            }
        }


        if(combo > 0)
        {
            // The box centre is 1 up and 1.8 along world z, with half extents (5, 2, 2.4), so it
            // is 10 wide, 4 tall and 4.8 deep. Mask 256 is 1 << 8, so only layer-8 colliders
            // match.
            Collider[] hitColliders = Physics.OverlapBox(transform.position + new Vector3(0, 1, 1.8f), new Vector3(5, 2, 2.4f), this.transform.rotation, 256);
            foreach (Collider hit in hitColliders)
            {

                // Stops once the group reaches combo; for example, after ExcellentCombo from 0 the
                // player holds at most three fans.
                if (crowd.Count < combo)
                {
                    
                    if(crowd.Contains(hit.gameObject) == false)
                    {
                        crowd.Add(hit.gameObject);
                        hit.transform.parent = transform;
                       

                    }

                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            
            foreach (GameObject fan in crowd)
            {
                // Setting parent keeps world position, so released fans stay where they were.
                fan.transform.parent = null;
            }

            crowd.Clear();
            crowd = new List<GameObject>();
        }


        
    }

    /// <summary>
    /// Returns the fans in pickup order with the player as the last element; with no fans, the
    /// array holds only the player.
    /// </summary>
    public GameObject[] GetArray()
    {
        var group = new GameObject[crowd.Count + 1];

        for (var i = 0; i < crowd.Count; i++)
        {
            group[i] = crowd[i];
        }

        group[crowd.Count] = this.gameObject;

        return group;

    }

    /// <summary>
    /// Maps lane 1, 0, -1 to 0, 1, 2, top first; any other value gives 1.
    /// </summary>
    public int GetLane()
    {
        if (lane == 1)
        {
            return 0;
        }
        else if (lane == 0)
        {
            return 1;
        }
        else if (lane == -1)
        {
            return 2;
        }
        return 1;

    }

    public void Combo()
    {
        combo++;
    }

    public void ExcellentCombo()
    {
        combo += 3;
    }

    /// <summary>
    /// Setting combo to zero makes the next Update release every attached fan.
    /// </summary>
    public void BreakCombo()
    {
        combo = 0;
    }

    public void SetMove(bool value)
    {
        canMove = value;
    }

}
