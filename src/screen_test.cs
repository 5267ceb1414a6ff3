/*
 * Labels an 8 by 7 grid of collider cells with their row and column, then turns touch and drag
 * callbacks into pairs of cells. Press, drag start and drag over add a cell to grid_list and
 * resolve the pair as soon as two distinct cells are held. Release and drag end resolve or discard
 * whatever is pending. Each resolution clears the list, so no gesture carries into the next.
 */
using UnityEngine;
using System.Collections.Generic;

public class screen_test : MonoBehaviour {
    List<GameObject> grid_list = new List<GameObject>();

	// Use this for initialization
	void Start () {

        for (int i = 0; i < 8; ++i)
        {
            for (int j = 0; j < 7; ++j)
            {
                // Cells are numbered row by row; for example, row 2, column 3 gives index 17 and
                // the name "Table_of_collider/b01 (17)".
                int index = i * 7 + j;
                GameObject go = GameObject.Find("Table_of_collider/b01 ("+index+")");

                // Indices with no matching object are skipped, and those cells stay unlabelled.
                if (go)
                {
                    go.GetComponent<GridData>().row = i;
                    go.GetComponent<GridData>().col = j;
                }
            }
        }

	}
	
	// Update is called once per frame
	void Update () {

    }

    public void OnPress_(GameObject o)
    {
        Debug.Log("OnPress - " + o.name);
        pushGameObject2List(o);
    }

    public void OnRelease_(GameObject o)
    {
        Debug.Log("OnRelease - " + o.name);
        checkhaveMatches();
    }

    public void OnDragStart_(GameObject o)
    {
        Debug.Log("OnDragStart - " + o.name);
        pushGameObject2List(o);
    }

    public void OnDragEnd_(GameObject o)
    {
        Debug.Log("OnDragEnd - " + o.name);
        checkhaveMatches();
    }

    public void OnDragOver_(GameObject o)
    {
        Debug.Log("OnDragOver - " + o.name);
        pushGameObject2List(o);
    }

    public void OnDragOut_(GameObject o)
    {
        Debug.Log("OnDragOut - " + o.name);
    }

    void pushGameObject2List(GameObject obj)
    {
        // A cell reported twice, for example by press and then drag start, is counted only once.
        if (!grid_list.Contains(obj))
            grid_list.Add(obj);

        if (grid_list.Count >= 2)
        {
            int homing_row = grid_list[0].GetComponent<GridData>().row;
            int homing_col = grid_list[0].GetComponent<GridData>().col;
            int aim_row = grid_list[1].GetComponent<GridData>().row;
            int aim_col = grid_list[1].GetComponent<GridData>().col;

            Debug.Log("<> " + homing_row + " " + homing_col + ">> " + aim_row + " " + aim_col);

            // Only pairs in the same row get a direction: a first cell at column 4 and a second at
            // column 2 log L, and an equal or greater column logs R. Pairs in different rows log
            // only their coordinates.
            if (homing_row == aim_row)
            {
                if (homing_col > aim_col)
                {
                    Debug.Log(" >> L");
                }

                else
                {
                    Debug.Log(" >> R");
                }
            }

            grid_list.Clear();
        }
    
    }

    void checkhaveMatches()
    {
        // A single cell cannot form a pair, so it is dropped.
        if (grid_list.Count < 2)
        {
            grid_list.Clear();
        }

        else
        {
            int homing_row = grid_list[0].GetComponent<GridData>().row;
            int homing_col = grid_list[0].GetComponent<GridData>().col;
            int aim_row = grid_list[1].GetComponent<GridData>().row;
            int aim_col = grid_list[1].GetComponent<GridData>().col;
            
            Debug.Log("<> " + homing_row + " " + homing_col + ">> " + aim_row + " " + aim_col);

            if (homing_row == aim_row)
            {
                if (homing_col > aim_col)
                {
                    Debug.Log(" >> L");
                }

                else
                {
                    Debug.Log(" >> R");
                }
            }
            grid_list.Clear();
        }
    }
}
