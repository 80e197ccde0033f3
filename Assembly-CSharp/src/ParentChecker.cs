/*
 * Combines two path checkers. Movement is possible only when neither checker reports a
 * possibility. An item counts only when both have caught that same item. Wall checks run on both
 * in turn.
 */
using UnityEngine;

public class ParentChecker : MonoBehaviour
{
    public MyPathChecker First, Second;

    public bool GetPossibility()
    {
        if (First.GetPossibility() || Second.GetPossibility())
            return false;
        return true;
    }

    public string TryToMoveByItem(GameObject item)
    {
        // Returns this object's name when both checkers hold the item, and an empty string
        // otherwise.
        if (item == First.СaughtItem.gameObject &&
            Second.СaughtItem.gameObject == item)
            return name;
        return string.Empty;
    }

    public void CheckWalls()
    {
        First.ChekWalls();
        Second.ChekWalls();
    }
}
