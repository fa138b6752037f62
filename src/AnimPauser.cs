using UnityEngine;

/// <summary>
/// Lets the LevelManager freeze this object's Animator while the level is paused.
/// </summary>
public class AnimPauser : MonoBehaviour
{
    private Animator anim;
    private LevelManager levelManager;

    void Awake()
    {
        anim = GetComponent<Animator>();
        GameObject lmObj = GameObject.FindGameObjectWithTag("LevelManager");
        if (lmObj)
        {
            levelManager = lmObj.GetComponent<LevelManager>();
            levelManager.RegisterAnimToPause(this);
        }
    }

    void OnDestroy()
    {
        if (levelManager)
        {
            levelManager.DeregisterAnimToPause(this);
        }
    }

    public void SetPaused(bool b)
    {
        anim.enabled = !b;
    }
}
