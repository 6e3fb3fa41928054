/*
 * Base component whose virtual touch-down, up, move and exit handlers return false until a
 * subclass overrides them; IsFocused exposes the protected focus flag.
 */
using UnityEngine;

public class InputBase : MonoBehaviour {

    protected bool focus = false;
	    
    public bool IsFocused() {

        return this.focus;
    }

    public virtual bool OnTouchDown(Vector2 point) {

        return false;
    }
    public virtual bool OnTouchUp(Vector2 point) {

        return false;
    }
	public virtual bool OnTouchMove(Vector2 point) {

        return false;
    }

   public virtual bool OnTouchExit(Vector2 point) {

        return false;
    }
}
