/*
 * Forwards a push on this icon to the PlayButton's Show.
 */
using UnityEngine;

public class MovieAdv : MonoBehaviour {

	[SerializeField]    
    private PlayButton movieAdv;//親オブジェクトへの参照

    public void Push(){
        movieAdv.Show();
    }
}
