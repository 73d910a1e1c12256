/*
 * Drives the character customization screen. Start writes fixed palettes into the shared t-shirt,
 * skin and hair materials and shows entry 0 of each. Each button handler steps a per-part index
 * through its palette, clamped at both ends. On a real change it copies the color to the preview
 * renderer and to the matching material on Controller.control, which Player reads in its Start.
 * Controller.control must already be assigned when these methods run.
 */
using UnityEngine;

public class CustomizeCharManager : MonoBehaviour
{
    /// <summary>
    /// Start writes indices 0..5 of mTshirt and 0..2 of the other two arrays, so they need at least
    /// those lengths. Setting .color on these references changes the shared materials themselves.
    /// </summary>
    public Material[] hairM = new Material[3];
    public Material[] mTshirt = new Material[6];
    public Material[] skinColor = new Material[3];

    public GameObject[] maleHair;
    public Texture[] fTshirt;

    public Texture mPants;

    //currently wearing`
    public GameObject hair;
    public GameObject body;
    public GameObject pants;
    public GameObject skin;

    //testted
    public GameObject thair;
    public GameObject tbody;
    public GameObject tpants;
    public GameObject tskin;



    /// <summary>
    /// These indices all start at 0, which matches what Start displays.
    /// </summary>
    private int hairColorindex = 0;
    private int tshirtColorindex = 0;
    private int skinColorindex = 0;
    public bool gender = false;

    private void Start()
    {
        mTshirt[0].color = new Color(1,0,0,1);
        mTshirt[1].color = new Color(0,1,0,1);
        mTshirt[2].color = new Color(0,0,1,1);
        mTshirt[3].color = new Color(1,1,0,1);
        mTshirt[4].color = new Color(0,1,1,1);
        mTshirt[5].color = new Color(1,0,1,1);


        skinColor[0].color = new Color(1, 0.7f, 0.4f, 1);
        skinColor[1].color = new Color(0.6f, 0.3f, 0f, 1);
        skinColor[2].color = new Color(0f, 0f, 0f, 1);

        hairM[0].color = new Color(1, 1, 0f, 1);
        hairM[1].color = new Color(0.4f, 0.2f, 0f, 1);
        hairM[2].color = new Color(0f, 0f, 0f, 1);

        gender = true;

        //colors
        body.GetComponent<Renderer>().material.color = mTshirt[0].color;
        skin.GetComponent<Renderer>().material.color = skinColor[0].color;
        hair.GetComponent<Renderer>().material.color = hairM[0].color;
        Controller.control.body.color = mTshirt[0].color;
        Controller.control.skin.color = skinColor[0].color;
        Controller.control.hair.color = hairM[0].color;

    }

    /// <summary>
    /// Steps clamp instead of wrapping. With three hair colors at index 2, the increment gives 3,
    /// which fails the bound, so the index returns to 2 and nothing is recolored.
    /// </summary>
    public void HairColorChangeForward()
    {
        hairColorindex++;
        print("wtf");
        if (hairColorindex < hairM.Length)
        {
            hair.GetComponent<Renderer>().material.color = hairM[hairColorindex].color;
            Controller.control.hair.color = hairM[hairColorindex].color;
        }
        else
        {
            hairColorindex = hairM.Length - 1;
        }

    }
    /// <summary>
    /// From 0 the decrement gives -1, which resets the index to 0 with no recolor.
    /// </summary>
    public void HairColorChangeBackward()
    {
        hairColorindex--;
        if (hairColorindex >= 0)
        {
            hair.GetComponent<Renderer>().material.color = hairM[hairColorindex].color;
            Controller.control.hair.color = hairM[hairColorindex].color;
        }
        else
        {
            hairColorindex = 0;
        }
    }

    /// <summary>
    /// The same clamped stepping runs over the six t-shirt colors, from red (1, 0, 0) at 0 to
    /// magenta (1, 0, 1) at 5.
    /// </summary>
    public void TshirtColorChangeForward()
    {
        tshirtColorindex++;
        if (tshirtColorindex < mTshirt.Length)
        {
            body.GetComponent<Renderer>().material.color = mTshirt[tshirtColorindex].color;
            Controller.control.body.color = mTshirt[tshirtColorindex].color;
        }
        else
        {
            tshirtColorindex = mTshirt.Length - 1;
        }
    }
    public void TshirtColorChangeBackward()
    {
        tshirtColorindex--;
        if (tshirtColorindex >= 0)
        {
            body.GetComponent<Renderer>().material.color = mTshirt[tshirtColorindex].color;
            Controller.control.body.color = mTshirt[tshirtColorindex].color;
        }
        else
        {
            tshirtColorindex = 0;
        }
    }

    public void SkinColorForward()
    {
        skinColorindex++;
        if (skinColorindex < skinColor.Length)
        {
            skin.GetComponent<Renderer>().material.color = skinColor[skinColorindex].color;
            Controller.control.skin.color = skinColor[skinColorindex].color;
        }
        else
        {
            skinColorindex = skinColor.Length - 1;
        }
    }

    public void SkinColorBackward()
    {
        skinColorindex--;
        if (skinColorindex >= 0)
        {
            skin.GetComponent<Renderer>().material.color = skinColor[skinColorindex].color;
            Controller.control.skin.color = skinColor[skinColorindex].color;
        }
        else
        {
            skinColorindex = 0;
        }
    }

    public void GenderChangeToFemale()
    {
        gender = false;

    }
    public void GenderChangeToMale()
    {
        gender = true;
    }

}
