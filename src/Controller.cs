/*
 * Keeps a single scene-surviving instance in Controller.control, whose skin, body and hair
 * materials carry the chosen colors between scenes.
 */
using UnityEngine;

public class Controller : MonoBehaviour
{
    public static Controller control;
    public Material skin;
    public Material body;
    public Material hair;

    private void Start()
    {
        if(control == null)
        {
            control = this;
            DontDestroyOnLoad(this.gameObject);
        }else
        {
            Destroy(this.gameObject);
        }
    }
}
