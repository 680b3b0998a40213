using UnityEngine;

public class LaserLineBehaviour : MonoBehaviour {

    //Laser behaviour.
    //The laser top and bottom GameObject can be moved around to change the line renderer.
    //The cycle time. The loop between on and off.
    //The on time, the amount of time the laser will remain on per cycle. Can't be greater than cycle time.
    //EqualTime means that the off time is equal to the rest of cycle time

    public GameObject TopObject;
    public GameObject BottomObject;

    public float CycleTime;
    public float OnTime;
    public bool EqualTime;
    public float StartDelay;

    /// <summary>
    /// Collider points are filled from these values before LineUpdate copies in the top and bottom
    /// object positions.
    /// </summary>
    public Vector3 _top;
    public Vector3 _bottom;

    private EdgeCollider2D _eCol;

    private LineRenderer _linerend;

    //Timers for the cycle times.
    private float _onTime;
    private float _offTime;

    public AudioClip PlayerDeathByLaser;

    private bool _laserOn = true;

    // Use this for initialization
    void Start () {

        //All non-physics components of the laser
        _linerend = GetComponent<LineRenderer>();
        _eCol = GetComponent<EdgeCollider2D>();

        //fill in the editor the case to reset the laser
        LineUpdate();

        //Fill the ED collider vertoces. They are constant.
        Vector2[] vecs = new Vector2[] { _top, _bottom };
        _eCol.points = vecs;
        
        //Adjust the LD collider offset to be relative.        
        _eCol.offset = -gameObject.transform.parent.position;

        //Assign on and off timers
        _onTime = OnTime;
        _offTime = CycleTime - OnTime;

        //Always set the laser state to true, at first frame.
        _laserOn = true;

    }
	
	// Update is called once per frame
	void Update ()
    {
        //Play start delay.
        if(StartDelay <= 0)
        {
            //does not run the cycle when the cycle time is zero.
            if (CycleTime != 0)
            {
                if (_laserOn)
                {
                    _onTime -= Time.deltaTime;
                    if (_onTime <= 0)
                    {
                        //if Equal time, set cycle time to laser on.
                        if (EqualTime)
                        {
                            _onTime = CycleTime;
                        }
                        //if not, set on time as given in the editor.
                        else
                        {
                            _onTime = OnTime;
                        }

                        _laserOn = false;

                        _linerend.enabled = false;
                        _eCol.enabled = false;

                    }
                }
                else
                {
                    _offTime -= Time.deltaTime;
                    //Do the opposite to fill in the rest of the cycle timer
                    if (_offTime <= 0)
                    {
                        _offTime = CycleTime - OnTime;

                        _laserOn = true;
                        _linerend.enabled = true;
                        _eCol.enabled = true;
                    }
                }
            }
        }
        else
        {
            StartDelay -= Time.deltaTime;
        }

	}

    //This method updates the laser line, the collider, and their position relative to their top and bottom objects.
    private void LineUpdate()
    {   
        //update collider
        Vector2[] vecs = new Vector2[] { _top, _bottom };
        _eCol.points = vecs;        

        //Update positions
        _top = TopObject.transform.position;
        _bottom = BottomObject.transform.position;

        //Update line renderer
        _linerend.SetPosition(0, _top);
        _linerend.SetPosition(1, _bottom);        

        //also update texture scale based off the lines distance. The line renderer texture needs to be 'Clamp'
        _linerend.material.mainTextureScale = new Vector2(Vector3.Distance(_top, _bottom) * 2,1);
    }

    //Checks for collision with player, plays the death sound if so.
    private void OnTriggerEnter2D(Collider2D col)
    {
        // Only plays the death sound; the kill itself is handled elsewhere. Ignored while the
        // laser is off or a laser death is under way.
        if(col.gameObject.CompareTag("Player") && _laserOn == true && !GameController.instance.DyingByLaser)
        {
            AudioSource.PlayClipAtPoint(PlayerDeathByLaser, transform.position);
        }
    }
}
