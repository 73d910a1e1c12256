/*
 * Animates a wave of poses that moves column by column along one of three crowd lanes, and scores
 * the player's Space press against it. Start collects each lane's tagged figures into lists of
 * four-figure columns, ordered by descending x. Each time timer passes waveDuration, Update
 * rebuilds the active lane's list by splicing the player's group in at index 7, repaints the six
 * columns behind the front through the four assign methods, and advances waveAt by one. At waveAt
 * 6 it checks the player's lane: a mismatch shows the game-over panel and hands the animation to
 * oturAq, while a match starts accTimer, which Click reads to score one Space press per wave.
 * whichLane, waveAt, success and clickEnable are state shared by these methods, and Update resets
 * them once a wave has run past the lane's end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Wave : MonoBehaviour
{
    /// <summary>
    /// Each list holds one lane's crowd as columns of four figures, sorted by descending x in
    /// Start. Update and the assign methods read lane 0 as crowdTop, lane 1 as crowdMid and any
    /// other value as crowdBot.
    /// </summary>
    public List<GameObject[]> crowdMid = new List<GameObject[]>();
    public List<GameObject[]> crowdBot = new List<GameObject[]>();
    public List<GameObject[]> crowdTop = new List<GameObject[]>();
    /// <summary>
    /// Active lane: 0 top, 1 mid, 2 bottom. It is chosen by Random.Range(0, 3), whose int upper
    /// bound is exclusive.
    /// </summary>
    int whichLane = 0;
    /// <summary>
    /// Index of the column at the wave's front. It rises by one per step and runs up to the lane's
    /// column count + 5 before a new wave starts. A lane mismatch sets it to -10, so the step loop
    /// paints nothing while oturAq runs.
    /// </summary>
    int waveAt = 0;
    int count;
    /// <summary>
    /// Object whose Player component Start stores in player; Update and Click go through that
    /// component on every call.
    /// </summary>
    public GameObject amk;
    public Player player;
    /// <summary>
    /// The player's group as returned by player.GetArray(). Update sorts it in place by descending
    /// x on each step.
    /// </summary>
    public GameObject[] playerArray;
    int[] columnNumbers = new int[5];
    /// <summary>
    /// Set by Click when a press lands in any window. Update calls player.BreakCombo if this is
    /// still false when the front reaches Count - 5, and a new wave clears it.
    /// </summary>
    bool success = false;
    public GameObject gameOverCanvas;
    /// <summary>
    /// Shows player.combo and is refreshed every frame.
    /// </summary>
    public Text comboMultiply;
    bool[] columnEnable = new bool[5];
    /// <summary>
    /// Time since the last step. A step runs once this exceeds waveDuration, and it is then zeroed
    /// rather than reduced, so leftover time is dropped and a step never takes less than
    /// waveDuration.
    /// </summary>
    float timer = 0;
    /// <summary>
    /// Seconds per wave step, and also the unit of the Click timing windows.
    /// </summary>
    float waveDuration = 0.2f;

    /// <summary>
    /// Time since the step at which waveAt was 6 and the lane matched. It only grows while waveAt
    /// is 6 or more.
    /// </summary>
    float accTimer = 0;

    /// <summary>
    /// The player's group laid out as a 5 x 4 grid. The first index is the player's column slot
    /// (0..4), derived from x. The second is the seat offset (0..3), derived from y relative to the
    /// player.
    /// </summary>
    GameObject[,] groupSlots = new GameObject[5, 4];
    /// <summary>
    /// Per-lane count of the columns at indices 5..9 that hold a figure with higher x than the
    /// player. Each column counts at most once, so the value is 0..5. Click shifts its windows by
    /// this many waveDuration units.
    /// </summary>
    private int rightCountTop=0;
    private int rightCountMid = 0;
    private int rightCountBot = 0;

    /// <summary>
    /// Allows one Click per wave. It is cleared after the first Space press and set again when a
    /// new wave starts.
    /// </summary>
    bool clickEnable = true;

    /// <summary>
    /// Puts every figure in column node of the given lane, except the player, into the pose of
    /// child 3 by activating child 3 and deactivating children 0 to 2. A node at or past the list's
    /// end returns without change; only that upper bound is checked, so callers keep node
    /// non-negative. Null slots are skipped; spliced columns carry them wherever a groupSlots seat
    /// was empty. Each figure needs at least four children.
    /// </summary>
    void assignTam(int node, int lane)
    {
        if (lane == 0)
        {
            if (node >= crowdTop.Count)
                return;
            foreach (GameObject me in crowdTop[node])
            {
                if (me != null)
                {
                    // The player may sit in a spliced column. It is skipped so that its own poses,
                    // switched by child name in Update and Click, are left alone.
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(true);
                    }
                }
            }
        }
        else if (lane == 1)
        {
            if (node >= crowdMid.Count)
                return;
            foreach (GameObject me in crowdMid[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            if (node >= crowdBot.Count)
                return;
            foreach (GameObject me in crowdBot[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(true);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Same lane choice, bounds check and skips as assignTam, but child 2 is the only child left
    /// active. The wave loop uses this pose on the columns one and three behind the front, either
    /// side of the child 3 peak.
    /// </summary>
    void assignYarimKalk(int node, int lane)
    {
        if (lane == 0)
        {
            if (node >= crowdTop.Count)
                return;
            foreach (GameObject me in crowdTop[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(true);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (lane == 1)
        {
            if (node >= crowdMid.Count)
                return;
            foreach (GameObject me in crowdMid[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(true);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (node >= crowdBot.Count)
                return;
            foreach (GameObject me in crowdBot[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(true);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Same as assignTam, but with child 1 as the only active child. The wave loop uses it at the
    /// front column and four columns behind it, and the settling steps use it next to the resting
    /// tail.
    /// </summary>
    void assignYarimOtur(int node, int lane)
    {
        if (lane == 0)
        {
            if (node >= crowdTop.Count)
                return;
            foreach (GameObject me in crowdTop[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(true);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }
        else if (lane == 1)
        {
            if (node >= crowdMid.Count)
                return;
            foreach (GameObject me in crowdMid[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(true);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (node >= crowdBot.Count)
                return;
            foreach (GameObject me in crowdBot[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(false);
                        me.transform.GetChild(1).gameObject.SetActive(true);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }

    }
    /// <summary>
    /// Same as assignTam, but with child 0 as the only active child. This is the pose the wave
    /// leaves behind: the column five behind the front is reset to it, and the settling steps end
    /// on it.
    /// </summary>
    void assignCukur(int node,int lane)
    {
        if (lane == 0)
        {
            if (node >= crowdTop.Count)
                return;
            foreach (GameObject me in crowdTop[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(true);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }
        else if(lane==1)
        {
            if (node >= crowdMid.Count)
                return;
            foreach (GameObject me in crowdMid[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(true);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }
        else
        {
            if (node >= crowdBot.Count)
                return;
            foreach (GameObject me in crowdBot[node])
            {
                if (me != null)
                {
                    if (me != player.gameObject)
                    {
                        me.transform.GetChild(0).gameObject.SetActive(true);
                        me.transform.GetChild(1).gameObject.SetActive(false);
                        me.transform.GetChild(2).gameObject.SetActive(false);
                        me.transform.GetChild(3).gameObject.SetActive(false);
                    }
                }
            }
        }

    }


    // Use this for initialization
    void Start()
    {
        // Cached once here. Every later call to player depends on amk carrying a Player component.
        player = amk.GetComponent<Player>();
        // Gathers the top lane's figures by tag. The array comes back in no positional order,
        // hence the sort below.
        GameObject[] array = GameObject.FindGameObjectsWithTag("staticTop");

        // Bubble sort by x, descending: a pair swaps only when the later figure has the strictly
        // greater x. Figures with equal x therefore keep their found order, and this sort does not
        // tie that order to y.
        for (int i = 0; i < array.Length; i++)
        {
            for (int j = 0; j < array.Length - i - 1; j++)
            {
                if (array[j + 1].transform.position.x > array[j].transform.position.x)
                {
                    GameObject temp = array[j];
                    array[j] = array[j + 1];
                    array[j + 1] = temp;
                }
            }
        }
        // Cuts the sorted figures into consecutive groups of four, one group per column. This
        // relies on every x position having exactly four figures; a total that is not a multiple
        // of four reads past the array's end and throws. Example: 36 figures give 9 columns, with
        // index 0 holding the largest x.
        for(int i =0;i<array.Length;i+=4)
        {
            crowdTop.Add(new GameObject[4]{ array[i], array[i + 1], array[i + 2], array[i + 3]});
        }


        // Mid lane, built the same way as the top lane.
        array = GameObject.FindGameObjectsWithTag("staticMid");

        for (int i = 0; i < array.Length; i++)
        {
            for (int j = 0; j < array.Length - i - 1; j++)
            {
                if (array[j + 1].transform.position.x > array[j].transform.position.x)
                {
                    GameObject temp = array[j];
                    array[j] = array[j + 1];
                    array[j + 1] = temp;
                }
            }
        }
        for (int i = 0; i < array.Length; i += 4)
        {
            crowdMid.Add(new GameObject[4] { array[i], array[i + 1], array[i + 2], array[i + 3] });
        }

        // Bottom lane, built the same way as the top lane.
        array = GameObject.FindGameObjectsWithTag("staticBot");

        for (int i = 0; i < array.Length; i++)
        {
            for (int j = 0; j < array.Length - i - 1; j++)
            {
                if (array[j + 1].transform.position.x > array[j].transform.position.x)
                {
                    GameObject temp = array[j];
                    array[j] = array[j + 1];
                    array[j + 1] = temp;
                }
            }
        }
        for (int i = 0; i < array.Length; i += 4)
        {
            crowdBot.Add(new GameObject[4] { array[i], array[i + 1], array[i + 2], array[i + 3] });
        }
        // Logs each lane's column count to the console.
        print(crowdTop.Count);
        print(crowdMid.Count);
        print(crowdBot.Count);
    }

    // Update is called once per frame
    void Update()
    {
        // Refreshed every frame, outside the step timer.
        comboMultiply.text = player.combo.ToString();
        timer += Time.deltaTime;
        
        // One wave step. Everything in this block runs once per step, not once per frame.
        if (timer > waveDuration) {
            timer = 0;
            // A wave ends once waveAt reaches its lane's Count + 5, which lets the six-column
            // pattern clear the last column. The three checks are separate ifs, but a reset leaves
            // waveAt at 0, so a newly chosen lane cannot trigger its own reset in the same step.
            // Example: with 14 columns the wave restarts when waveAt reaches 19.
            if (whichLane == 0)
            {
                if (waveAt >= crowdTop.Count + 5)
                {
                    waveAt = 0;
                    whichLane = Random.Range(0, 3);
                    clickEnable = true;
                    success = false;
                }
            }
            if (whichLane == 1)
            {
                if (waveAt >= crowdMid.Count + 5)
                {
                    waveAt = 0;
                    whichLane = Random.Range(0, 3);
                    clickEnable = true;
                    success = false;
                }
            }
            if (whichLane == 2)
            {
                if (waveAt >= crowdBot.Count + 5)
                {
                    waveAt = 0;
                    whichLane = Random.Range(0, 3);
                    clickEnable = true;
                    success = false;
                }
            }
            // Rebuilds and paints the active lane. The three branches repeat the same steps on
            // crowdTop, crowdMid and crowdBot.
            if (whichLane == 0)
            {
                // Drops columns starting at index 7, where the last step spliced the player's
                // group in. A list over 14 columns comes back to 14, and a list of 14 or fewer
                // keeps all its columns. Example: 16 columns lose two at index 7.
                int columnCount = crowdTop.Count;
                for (int i = 0; i < columnCount - 14; i++)
                {
                    crowdTop.RemoveAt(7);
                }
                // Clears the grid so that seats the group no longer fills end up null in the
                // spliced columns.
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        groupSlots[i, j] = null;
                    }
                }
                // The player's group is re-sorted by x, descending, and placed into groupSlots.
                // Columns come from x: x = 4 gives 0, x = 2 gives 1, x = -4 gives 4. Rows come
                // from y - player.y + 1: the player's own height gives 1. The (int) cast truncates
                // toward zero, so positions are expected to sit on the 2-unit x grid. An x outside
                // -4..4, or a row outside 0..3, throws.
                playerArray = player.GetArray();
                int count = playerArray.Length;
                for (int i = 0; i < count; i++)
                {
                    for (int j = 0; j < count - i - 1; j++)
                    {
                        if (playerArray[j + 1].transform.position.x > playerArray[j].transform.position.x)
                        {
                            GameObject temp = playerArray[j];
                            playerArray[j] = playerArray[j + 1];
                            playerArray[j + 1] = temp;
                        }
                    }
                }
                for (int i = 0; i < count; i++)
                {
                    groupSlots[(int)((playerArray[i].transform.position.x - 4) / -2), (int)(playerArray[i].transform.position.y - player.transform.position.y + 1)] = playerArray[i];
                }
                // Inserts the five groupSlots columns at index 7. Column 4 goes in first and each
                // later insert pushes the earlier ones right. The result is groupSlots column 0 at
                // index 7 and column 4 at index 11, which keeps the list in descending x like the
                // crowd.
                for (int i = 0; i < 5; i++)
                {
                    GameObject[] column = new GameObject[4];
                    for (int j = 0; j < 4; j++)
                    {
                        column[j] = groupSlots[4 - i, j];
                        if (j == 3)
                        {
                            crowdTop.Insert(7, column);
                        }
                    }
                }



                // Removes any column between index 5 and scanEnd whose four slots are all null. The
                // inner loop stops at the first non-null slot, so removal only happens after j
                // reaches 3 with every slot empty. i-- rechecks the column that slid into the same
                // index.
                int scanEnd = 10;
                for (int i = 5; i < scanEnd; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (crowdTop[i][j] == null)
                        {
                            if (j == 3)
                            {
                                crowdTop.RemoveAt(i);
                                i--;
                                scanEnd--;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                
                // Paints the wave. The front column waveAt gets child 1, and going back the
                // columns get child 2, child 3, child 2 and child 1, with the column five behind
                // the front reset to child 0. Example: waveAt 8 paints columns 8, 7, 6, 5, 4 and
                // resets column 3. Targets past the list's end are dropped inside the assign
                // methods.
                for (int i = 0; i < 6; i++)
                {

                    // Skipped while waveAt - i is negative. That happens early in each wave and
                    // throughout the negative stretch after a lane mismatch.
                    if (waveAt - i >= 0)
                    {
                        if (i == 0)
                        {
                            assignYarimOtur(waveAt - i, whichLane);
                        }
                        else if (i == 1)
                        {
                            assignYarimKalk(waveAt - i, whichLane);
                        }
                        else if (i == 2)
                        {
                            assignTam(waveAt - i, whichLane);
                        }
                        else if (i == 3)
                        {
                            assignYarimKalk(waveAt - i, whichLane);
                        }
                        else if (i == 4)
                        {
                            assignYarimOtur(waveAt - i, whichLane);
                        }
                        else
                        {
                            assignCukur(waveAt - i, whichLane);
                        }
                    }
                }

                // player.SetMove(true) is called when the front reaches the last column.
                // SetMove(false) comes at the waveAt 6 check when the lane matches.
                if (waveAt == crowdTop.Count - 1)
                {
                    player.SetMove(true);
                }
                // Once the front is past the end, the last two columns are set to the tail poses.
                // At Count + 3, column Count - 2 gets child 0 and Count - 1 gets child 1; at Count
                // + 4 the last column gets child 0.
                if (waveAt == crowdTop.Count + 3)
                {
                    assignCukur(crowdTop.Count - 2, whichLane);
                    assignYarimOtur(crowdTop.Count - 1, whichLane);
                }
                else if (waveAt == crowdTop.Count + 4)
                {
                    assignCukur(crowdTop.Count - 1, whichLane);
                }



                // Counts the columns at indices 5..9 that hold at least one figure with x greater
                // than the player's. break moves on to the next column after the first hit. The
                // list needs at least 10 columns here, or the indexing throws.
                rightCountTop = 0;
                for (int i = 5; i < 10; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (crowdTop[i][j] != null)
                        {
                            if (crowdTop[i][j].transform.position.x > player.transform.position.x)
                            {
                                rightCountTop++;
                                break;
                            }
                        }
                    }
                }
            }
            else if(whichLane==1)
            {
                // Mid-lane version of the top-lane branch: trim back to 14, rebuild groupSlots,
                // splice at index 7, drop empty columns, paint, then count into rightCountMid.
                int columnCount = crowdMid.Count;
                for (int i = 0; i < columnCount - 14; i++)
                {
                    crowdMid.RemoveAt(7);
                }
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        groupSlots[i, j] = null;
                    }
                }
                playerArray = player.GetArray();
                int count = playerArray.Length;
                for (int i = 0; i < count; i++)
                {
                    for (int j = 0; j < count - i - 1; j++)
                    {
                        if (playerArray[j + 1].transform.position.x > playerArray[j].transform.position.x)
                        {
                            GameObject temp = playerArray[j];
                            playerArray[j] = playerArray[j + 1];
                            playerArray[j + 1] = temp;
                        }
                    }
                }
                for (int i = 0; i < count; i++)
                {
                    // Same seat mapping as the top lane: column (x - 4) / -2, row y - player.y +
                    // 1, both truncated to int.
                    groupSlots[(int)((playerArray[i].transform.position.x - 4) / -2), (int)(playerArray[i].transform.position.y - player.transform.position.y + 1)] = playerArray[i];
                }
                for (int i = 0; i < 5; i++)
                {
                    GameObject[] column = new GameObject[4];
                    for (int j = 0; j < 4; j++)
                    {
                        column[j] = groupSlots[4 - i, j];
                        if (j == 3)
                        {
                            // Each insert goes in at 7, so groupSlots column 0, inserted last,
                            // ends at index 7.
                            crowdMid.Insert(7, column);
                        }
                    }
                }



                // Each row scans for empty columns only up to index 10.
                int scanEnd =10;
                for (int i = 5; i < scanEnd; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (crowdMid[i][j] == null)
                        {
                            if (j == 3)
                            {
                                crowdMid.RemoveAt(i);
                                i--;
                                scanEnd--;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }

               
                // Same six-column pattern as the top lane, applied to crowdMid through lane 1.
                for (int i = 0; i < 6; i++)
                {

                    if (waveAt - i >= 0)
                    {
                        if (i == 0)
                        {
                            assignYarimOtur(waveAt - i, whichLane);
                        }
                        else if (i == 1)
                        {
                            assignYarimKalk(waveAt - i, whichLane);
                        }
                        else if (i == 2)
                        {
                            assignTam(waveAt - i, whichLane);
                        }
                        else if (i == 3)
                        {
                            assignYarimKalk(waveAt - i, whichLane);
                        }
                        else if (i == 4)
                        {
                            assignYarimOtur(waveAt - i, whichLane);
                        }
                        else
                        {
                            assignCukur(waveAt - i, whichLane);
                        }
                    }
                }

                // Same end-of-lane calls as the top lane, read against crowdMid.Count after this
                // step's rebuild.
                if (waveAt == crowdMid.Count - 1)
                {
                    player.SetMove(true);
                }
                if (waveAt == crowdMid.Count + 3)
                {
                    assignCukur(crowdMid.Count - 2, whichLane);
                    assignYarimOtur(crowdMid.Count - 1, whichLane);
                }
                else if (waveAt == crowdMid.Count + 4)
                {
                    assignCukur(crowdMid.Count - 1, whichLane);
                }

                // Same count of columns 5..9 with a figure to the right of the player, stored in
                // rightCountMid.
                rightCountMid = 0;
                for (int i = 5; i < 10; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (crowdMid[i][j] != null)
                        {
                            if (crowdMid[i][j].transform.position.x > player.transform.position.x)
                            {
                                rightCountMid++;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // Bottom-lane version of the same steps, on crowdBot and rightCountBot. whichLane
                // is 2 here, which the assign methods treat as crowdBot.
                int columnCount = crowdBot.Count;
                for (int i = 0; i < columnCount - 14; i++)
                {
                    crowdBot.RemoveAt(7);
                }
                for (int i = 0; i < 5; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        groupSlots[i, j] = null;
                    }
                }
                playerArray = player.GetArray();
                int count = playerArray.Length;
                for (int i = 0; i < count; i++)
                {
                    for (int j = 0; j < count - i - 1; j++)
                    {
                        if (playerArray[j + 1].transform.position.x > playerArray[j].transform.position.x)
                        {
                            GameObject temp = playerArray[j];
                            playerArray[j] = playerArray[j + 1];
                            playerArray[j + 1] = temp;
                        }
                    }
                }
                for (int i = 0; i < count; i++)
                {
                    groupSlots[(int)((playerArray[i].transform.position.x - 4) / -2), (int)(playerArray[i].transform.position.y - player.transform.position.y + 1)] = playerArray[i];
                }
                for (int i = 0; i < 5; i++)
                {
                    GameObject[] column = new GameObject[4];
                    for (int j = 0; j < 4; j++)
                    {
                        column[j] = groupSlots[4 - i, j];
                        if (j == 3)
                        {
                            crowdBot.Insert(7, column);
                        }
                    }
                }



                // Same empty-column removal as the top lane: columns from 5 up to scanEnd with
                // four null slots are dropped, and scanEnd moves down with each removal.
                int scanEnd = 10;
                for (int i = 5; i < scanEnd; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (crowdBot[i][j] == null)
                        {
                            if (j == 3)
                            {
                                crowdBot.RemoveAt(i);
                                i--;
                                scanEnd--;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                }


                for (int i = 0; i < 6; i++)
                {

                    if (waveAt - i >= 0)
                    {
                        if (i == 0)
                        {
                            assignYarimOtur(waveAt - i, whichLane);
                        }
                        else if (i == 1)
                        {
                            assignYarimKalk(waveAt - i, whichLane);
                        }
                        else if (i == 2)
                        {
                            assignTam(waveAt - i, whichLane);
                        }
                        else if (i == 3)
                        {
                            assignYarimKalk(waveAt - i, whichLane);
                        }
                        else if (i == 4)
                        {
                            assignYarimOtur(waveAt - i, whichLane);
                        }
                        else
                        {
                            assignCukur(waveAt - i, whichLane);
                        }
                    }
                }

                // Same end-of-lane calls as the other lanes, read against crowdBot.Count.
                if (waveAt == crowdBot.Count - 1)
                {
                    player.SetMove(true);
                }
                if (waveAt == crowdBot.Count + 3)
                {
                    assignCukur(crowdBot.Count - 2, whichLane);
                    assignYarimOtur(crowdBot.Count - 1, whichLane);
                }
                else if (waveAt == crowdBot.Count + 4)
                {
                    assignCukur(crowdBot.Count - 1, whichLane);
                }
                // Same count as in the top lane, stored in rightCountBot.
                rightCountBot = 0;
                for (int i = 5; i < 10; i++)
                {
                    for (int j = 0; j < 4; j++)
                    {
                        if (crowdBot[i][j] != null)
                        {
                            if (crowdBot[i][j].transform.position.x > player.transform.position.x)
                            {
                                rightCountBot++;
                                break;
                            }
                        }
                    }
                }
            }

            // The lane check runs on the step where waveAt is 6, after that step's painting and
            // before waveAt is incremented to 7.
            if(waveAt==6)
            {
                
                // Player.GetLane is compared with whichLane directly, so both must use the same
                // numbering: 0 top, 1 mid, 2 bottom.
                if (player.GetLane()!=whichLane)
                {
                    // Mismatch: shows the first child of the game-over canvas and sets waveAt to
                    // -10. After the increment below it is -9, so the step loop paints nothing and
                    // oturAq finishes the wave on columns 2..6 on its own timer.
                    gameOverCanvas.transform.GetChild(0).gameObject.SetActive(true);
                    waveAt = -10;
                    StartCoroutine("oturAq");
                }
                else
                {
                    // Match: the timing clock for Click restarts at this step, and the player gets
                    // Combo and SetMove(false).
                    accTimer = 0;
                    player.Combo();
                    player.SetMove(false);
                }
            }
            // Advances the wave front by one column per step.
            waveAt++;
        }
        // Once waveAt is 6 or more, Space is read every frame, and clickEnable limits it to one
        // Click per wave. accTimer also grows during the step before the lane check, and that
        // check then zeroes it.
        if(waveAt >= 6)
        {
            accTimer+=Time.deltaTime;


            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (clickEnable)
                {
                    Click();
                    clickEnable = false;
                }
            }
        }
        // When the front reaches Count - 5, the player is sat back down, and a wave with no scored
        // press breaks the combo. This sits outside the step block, so it runs on every frame
        // while waveAt holds that value.
        if (whichLane == 0)
        {
            if (waveAt == crowdTop.Count - 5)
            {
                player.transform.FindChild("malesitting").gameObject.SetActive(true);
                player.transform.FindChild("male_standing").gameObject.SetActive(false);
                if (!success)
                {
                    player.BreakCombo();
                }
            }
        }
        else if(whichLane==1)
        {
            if (waveAt == crowdMid.Count - 5)
            {
                player.transform.FindChild("malesitting").gameObject.SetActive(true);
                player.transform.FindChild("male_standing").gameObject.SetActive(false);
                if (!success)
                {
                    player.BreakCombo();
                }
            }
        }
        else
        {
            if (waveAt == crowdBot.Count - 5)
            {
                player.transform.FindChild("malesitting").gameObject.SetActive(true);
                player.transform.FindChild("male_standing").gameObject.SetActive(false);
                if (!success)
                {
                    player.BreakCombo();
                }
            }
        }
    }
    /// <summary>
    /// Stands the player up and scores the press against windows in waveDuration units, shifted by
    /// rightCount columns. With waveDuration 0.2 and rightCount 2, the offset is 0.4. The windows
    /// are then (0.5, 0.7], (0.7, 0.9], (0.9, 1.1] excellent, (1.1, 1.3] and (1.3, 1.4]. A press
    /// outside all of them sits the player down and leaves success false.
    /// </summary>
    private void Click()
    {
        if (whichLane == 0)
        {

                // The player stands on any press; only a press outside every window seats it
                // again.
                player.transform.FindChild("malesitting").gameObject.SetActive(false);
                player.transform.FindChild("male_standing").gameObject.SetActive(true);
                // The windows in waveDuration units, each shifted by rightCountTop, are (0.5,
                // 1.5], (1.5, 2.5], (2.5, 3.5], (3.5, 4.5] and (4.5, 5]. Example with waveDuration
                // 0.2 and no columns to the right: a press at accTimer 0.6 lands in (0.5, 0.7] and
                // counts as excellent.
                if (accTimer>waveDuration/2 + rightCountTop * waveDuration && accTimer <= waveDuration * 3 / 2 + rightCountTop * waveDuration)
            {
                success = true;
            }
                else if (accTimer>waveDuration*3/2 + rightCountTop * waveDuration && accTimer <= waveDuration*5 / 2 + rightCountTop * waveDuration)
            {
                success = true;
            }
            else if (accTimer > waveDuration * 5 / 2 + rightCountTop * waveDuration && accTimer <= waveDuration * 7 / 2 + rightCountTop * waveDuration)
            {
                // Only this middle window, centred three steps after the shift, calls
                // ExcellentCombo; the other four only set success.
                player.ExcellentCombo();
                success = true;
            }
            else if (accTimer > waveDuration * 7 / 2 + rightCountTop * waveDuration && accTimer <= waveDuration * 9 / 2 + rightCountTop * waveDuration)
            {
                success = true;
            }
            else if (accTimer > waveDuration * 9 / 2 + rightCountTop * waveDuration && accTimer <= waveDuration * 10 / 2 + rightCountTop * waveDuration)
            {
                success = true;
            }
            else
            {
                // A press at or before the first window's start, or after the last window's end,
                // is a miss. clickEnable is cleared after this call, so there is no second try
                // this wave.
                player.transform.FindChild("malesitting").gameObject.SetActive(true);
                player.transform.FindChild("male_standing").gameObject.SetActive(false);
            }
        }
        else if(whichLane==1)
        {
            // Mid lane: the same windows, shifted by rightCountMid.
            player.transform.FindChild("malesitting").gameObject.SetActive(false);
            player.transform.FindChild("male_standing").gameObject.SetActive(true);
            if (accTimer>waveDuration/2+rightCountMid*waveDuration && accTimer <= waveDuration * 3 / 2 + rightCountMid * waveDuration)
            {
                success = true;
            }
            else if (accTimer>waveDuration*3/2 + rightCountMid * waveDuration && accTimer <= waveDuration * 5 / 2 + rightCountMid * waveDuration)
            {
                success = true;
            }
            else if (accTimer > waveDuration * 5 / 2 + rightCountMid * waveDuration && accTimer <= waveDuration * 7 / 2 + rightCountMid * waveDuration)
            {
                player.ExcellentCombo();
                success = true;
            }
            else if (accTimer > waveDuration * 7 / 2 + rightCountMid * waveDuration && accTimer <= waveDuration * 9 / 2 + rightCountMid * waveDuration)
            {
                success = true;
            }
            else if (accTimer > waveDuration * 9 / 2 + rightCountMid * waveDuration && accTimer <= waveDuration * 10 / 2 + rightCountMid * waveDuration)
            {
                success = true;
            }
            else
            {

                player.transform.FindChild("malesitting").gameObject.SetActive(true);
                player.transform.FindChild("male_standing").gameObject.SetActive(false);
            }
        }
        else
        {
            // Bottom lane: the same windows, shifted by rightCountBot.
            player.transform.FindChild("malesitting").gameObject.SetActive(false);
            player.transform.FindChild("male_standing").gameObject.SetActive(true);
            if (accTimer>waveDuration/2+rightCountBot*waveDuration && accTimer <= waveDuration * 3 / 2 + rightCountBot * waveDuration)
            {
                success = true;
            }
            else if (accTimer>waveDuration*3/2 + rightCountBot * waveDuration && accTimer <= waveDuration * 5 / 2 + rightCountBot * waveDuration)
            {
                success = true;
            }
            else if (accTimer > waveDuration * 5 / 2 + rightCountBot * waveDuration && accTimer <= waveDuration * 7 / 2 + rightCountBot * waveDuration)
            {
                player.ExcellentCombo();
                success = true;
            }
            else if (accTimer > waveDuration * 7 / 2 + rightCountBot * waveDuration && accTimer <= waveDuration * 9 / 2 + rightCountBot * waveDuration)
            {
                success = true;
            }
            else if (accTimer > waveDuration * 9 / 2 + rightCountBot * waveDuration && accTimer <= waveDuration * 10 / 2 + rightCountBot * waveDuration)
            {
                success = true;
            }
            else
            {
                player.transform.FindChild("malesitting").gameObject.SetActive(true);
                player.transform.FindChild("male_standing").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Runs after a lane mismatch, while waveAt is negative and Update paints nothing. Every
    /// waveDuration seconds it moves the wave on by one column, starting from the pattern Update
    /// left at waveAt 6, until column 6 rests on child 0; columns 7 and beyond are never touched.
    /// It reads whichLane at each step, and whichLane only changes when a new wave starts.
    /// </summary>
    IEnumerator oturAq()
    {
        
        yield return new WaitForSeconds(waveDuration);
        // First step: the pattern as if the front had moved to column 7, cut off at column 6.
        assignCukur(2, whichLane);
        assignYarimOtur(3, whichLane);
        assignYarimKalk(4, whichLane);
        assignTam(5, whichLane);
        assignYarimKalk(6, whichLane);
        // Each later step sets the lowest remaining column to child 0 and shifts the rest along,
        // until only column 6 is left.
        yield return new WaitForSeconds(waveDuration);
        assignCukur(3, whichLane);
        assignYarimOtur(4, whichLane);
        assignYarimKalk(5, whichLane);
        assignTam(6, whichLane);
        yield return new WaitForSeconds(waveDuration);
        assignCukur(4, whichLane);
        assignYarimOtur(5, whichLane);
        assignYarimKalk(6, whichLane);
        yield return new WaitForSeconds(waveDuration);
        assignCukur(5, whichLane);
        assignYarimOtur(6, whichLane);
        yield return new WaitForSeconds(waveDuration);
        // Last step: column 6 rests on child 0, which ends the wave.
        assignCukur(6, whichLane);
    }
}
