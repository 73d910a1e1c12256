using UnityEngine;

/// <summary>
/// Builds the stands once at start. Moving fans sit in columns x = -4..4; static fans fill the
/// sides at x = -20..-8 and 8..20.
/// </summary>
public class Crowd : MonoBehaviour
{
    public GameObject maleFan;
    public Texture[] tex;

    private void Start()
    {
        // Column j maps to x = (j - 2) * 2, so j = 0..4 gives -4, -2, 0, 2, 4.
        for (int j = 0; j < 5; j++)
        {
            // The centre column (j = 2, x = 0) gets three fixed fans instead of random ones.
            if (j != 2)
            {
                for (int i = 0; i < 4; i++)
                {
                    // r1 picks one of three tiers (0..2). Each tier drops 5 in y and 6 in z, the
                    // same step as Player.laneOffset.
                    var r1 = Random.Range(0, 3);

                    // Example: i = 1, r1 = 2 gives y = 8.5 - 1 - 10 = -2.5 and z = 10 - 1.2 - 12 =
                    // -3.2.
                    var a = Instantiate(maleFan, new Vector3((j - 2) * 2, 8.5f - i - r1 * 5, 10 - i * 1.2f - r1 * 6), maleFan.transform.rotation);
                    // Player's OverlapBox mask 256 is 1 << 8, so only fans on this layer can be
                    // pulled along.
                    a.layer = 8; // LAYER 8 is crowd

                    // The upper bound is exclusive, so tex needs at least 9 entries.
                    var num = Random.Range(0, 9);
                    // All four child renderers share one texture, so each fan looks uniform.
                    a.transform.GetChild(0).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(1).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(2).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(3).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                }
            }
            else
            {
                var a = Instantiate(maleFan, new Vector3((j - 2) * 2, 7.5f, 8.8f), maleFan.transform.rotation);
                a.layer = 8;
                a = Instantiate(maleFan, new Vector3((j - 2) * 2, 3.5f, 4f), maleFan.transform.rotation);
                a.layer = 8;
                a = Instantiate(maleFan, new Vector3((j - 2) * 2, -3.5f, -4.4f), maleFan.transform.rotation);
                a.layer = 8;
            }
        }
        //for static
        for (int j = -8; j < -1; j++)
        {
            for (int i = 0; i < 4; i++)
            {
                for(int p = 0; p < 3; p++)
                {
                    var a = Instantiate(maleFan, new Vector3((j - 2) * 2, 8.5f - i - p * 5, 10 - i * 1.2f - p * 6), maleFan.transform.rotation);
                    var num = Random.Range(0, 9);
                    a.transform.GetChild(0).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(1).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(2).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(3).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];

                    // The tag follows tier p: 0 top, 1 middle, 2 bottom.
                    if(p == 0)
                    {
                        a.tag = "staticTop";
                    }else if(p == 1)
                    {
                        a.tag = "staticMid";
                    }else
                    {
                        a.tag = "staticBot";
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
                    var a = Instantiate(maleFan, new Vector3((j - 2) * 2, 8.5f - i - p * 5, 10 - i * 1.2f - p * 6), maleFan.transform.rotation);
                    var num = Random.Range(0, 9);
                    a.transform.GetChild(0).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(1).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(2).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];
                    a.transform.GetChild(3).transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = tex[num];

                    if (p == 0)
                    {
                        a.tag = "staticTop";
                    }
                    else if (p == 1)
                    {
                        a.tag = "staticMid";
                    }
                    else
                    {
                        a.tag = "staticBot";
                    }
                }
            }
        }

    }
}
