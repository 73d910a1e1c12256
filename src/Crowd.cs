/*
 * Builds the stadium crowd once at Start by cloning the maleFan prefab in a grid. Five near
 * columns around x = 0 hold the fans the player can collect, because each one is put on layer 8,
 * which Player's overlap mask 256 selects. The centre column gets three fans at fixed heights with
 * no texture change. Two static blocks of seven columns fill x = -20..-8 and x = 8..20 with three
 * tiers of four rows, tagged by tier instead of layered. Each textured fan gets one random texture
 * index, shared across its four body parts.
 */
using UnityEngine;

public class Crowd : MonoBehaviour
{
    public GameObject maleFan;
    public Texture[] tex;

    private void Start()
    {
        // j runs 0..4, so x = (j - 2) * 2 gives columns -4, -2, 0, 2, 4, and j == 2 is the centre
        // column at x = 0.
        for (int j = 0; j < 5; j++)
        {
            if (j != 2)
            {
                // Four rows per slot; each row sits 1 lower and 1.2 nearer in z than the one
                // before it.
                for (int i = 0; i < 4; i++)
                {
                    // One of three tiers (0..2). Each tier drops 5 in y and 6 in z, the same step
                    // as Player.laneOffset.
                    var tier = Random.Range(0, 3);

                    // Example: i = 1, tier = 2 gives y = 8.5 - 1 - 10 = -2.5 and z = 10 - 1.2 - 12
                    // = -3.2.
                    var fan = Instantiate(maleFan, new Vector3((j - 2) * 2, 8.5f - i - tier * 5, 10 - i * 1.2f - tier * 6), maleFan.transform.rotation);
                    fan.layer = 8; // LAYER 8 is crowd

                    // One index is drawn per fan and reused on all four parts, so tex needs at
                    // least nine entries for Random.Range(0, 9), whose upper bound is exclusive.
                    var textureIndex = Random.Range(0, 9);
                    // Reading .material gives each renderer its own material instance, so setting
                    // mainTexture here leaves the other fans unchanged.
                    fan.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(2).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(3).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                }
            }
            else
            {
                // The centre column gets one fan per tier at fixed y and z, with no random tier
                // and no retexturing, but it is still on layer 8.
                var fan = Instantiate(maleFan, new Vector3((j - 2) * 2, 7.5f, 8.8f), maleFan.transform.rotation);
                fan.layer = 8;
                fan = Instantiate(maleFan, new Vector3((j - 2) * 2, 3.5f, 4f), maleFan.transform.rotation);
                fan.layer = 8;
                fan = Instantiate(maleFan, new Vector3((j - 2) * 2, -3.5f, -4.4f), maleFan.transform.rotation);
                fan.layer = 8;
            }
        }
        //for static
        for (int j = -8; j < -1; j++)
        {
            for (int i = 0; i < 4; i++)
            {
                for(int p = 0; p < 3; p++)
                {
                    var fan = Instantiate(maleFan, new Vector3((j - 2) * 2, 8.5f - i - p * 5, 10 - i * 1.2f - p * 6), maleFan.transform.rotation);
                    var textureIndex = Random.Range(0, 9);
                    fan.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(2).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(3).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];

                    // The tag follows the tier: p = 0 is the highest and farthest tier.
                    if(p == 0)
                    {
                        fan.tag = "staticTop";
                    }else if(p == 1)
                    {
                        fan.tag = "staticMid";
                    }else
                    {
                        fan.tag = "staticBot";
                    }
                }
            }
        }

        // for right side static crowd
        for (int j = 6; j < 13; j++)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int p = 0; p < 3; p++)
                {
                    var fan = Instantiate(maleFan, new Vector3((j - 2) * 2, 8.5f - i - p * 5, 10 - i * 1.2f - p * 6), maleFan.transform.rotation);
                    var textureIndex = Random.Range(0, 9);
                    fan.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(1).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(2).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];
                    fan.transform.GetChild(3).GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[textureIndex];

                    if (p == 0)
                    {
                        fan.tag = "staticTop";
                    }
                    else if (p == 1)
                    {
                        fan.tag = "staticMid";
                    }
                    else
                    {
                        fan.tag = "staticBot";
                    }
                }
            }
        }

    }
}
