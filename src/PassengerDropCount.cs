/*
 * Holds a 10 by 10 table of drop-off passenger counts, indexed by level and stop and filled in
 * Start. DropCount looks it up with the current values in DataStorage.
 */
using UnityEngine;

public class PassengerDropCount: MonoBehaviour
{
    public int[,] drop_count = new int[10, 10];
    
    void Start()
    {
        // Entries not assigned here stay 0, because a new int array is zero-filled.
        drop_count[0, 1] = 2; drop_count[4, 2] = 2; drop_count[7, 3] = 2; drop_count[9, 9] = 2;
        drop_count[1, 2] = 3; drop_count[3, 3] = 3; drop_count[5, 2] = 3; drop_count[5, 4] = 3; drop_count[6, 2] = 3; drop_count[8, 7] = 3;
        drop_count[2, 1] = 1; drop_count[4, 1] = 1; drop_count[5, 1] = 1;
        drop_count[2, 2] = 4; drop_count[3, 1] = 4; drop_count[4, 4] = 4; drop_count[5, 3] = 4; drop_count[9, 6] = 4;
        drop_count[4, 3] = 5; drop_count[7, 4] = 5; drop_count[7, 5] = 5; drop_count[8, 4] = 5; drop_count[8, 5] = 5; drop_count[9, 7] = 5;
        drop_count[5, 5] = 6; drop_count[6, 3] = 6; drop_count[9, 8] = 6;
    }

    /// <summary>
    /// A level or stop outside 0 to 9 throws IndexOutOfRangeException. Called before Start, it
    /// returns 0.
    /// </summary>
    public int DropCount()
    {
        return drop_count[DataStorage.current_level, DataStorage.count_stop];
    }
}
