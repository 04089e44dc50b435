// The Town scene's table: its scripts and the fewest scene values its jobs need.
using UnityEngine;
using UnityEngine.UI;

public partial class GameHost
{
    static Obj[] TownScene()
    {
        return new Obj[]
        {
        };
    }
}
