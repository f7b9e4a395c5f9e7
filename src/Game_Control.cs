using UnityEngine;
using ObserverFramework;

/// <summary>
/// Touch control. Per-finger state lives in arrays indexed by fingerId.
/// </summary>
public class Game_Control : MonoBehaviour
{
    public LayerMask layerMark;			// The layermask from editor
    public GameObject[] SelectCars;		// The list of cars that player currently moving
    public GameObject[] lastSelectCars;	// The last cars that controlled by player

    public CarMovementController[] carMovement;

    // Private variables
    Vector3[] m_PrevTouchList;
    Vector3[] m_CurrentTouchList;

    float[] m_TimeStartList;
    float m_Distance;

    bool m_IsDrag;

    public float Auto_Find_Range = 10f;

	/* Swipe parameters */
	// Only swipe within the angle will make the car accelerate
	public float detectAngle = 85f; 
	// Maximum swipe distance
	public float detectMaxRange = 40f;
	// Minimum swipe distance
	public float detectMinRange = 30f;
	// Hold time before the car slows down
	public float detectTime = 0.1f;
    [Tooltip("multiplication with detectMinRange")]
    //Scale the car speed with swipe distance
    public float factor = 3f;
    
    void Awake()
    {
        // The lambda passes param straight through as GameStatus, so GameStatus posts must carry
        // that type.
        this.RegisterListener(EventID.GameStatus, (sender, param) => 
        {
            Reset((GameStatus)param); 
        });
    }

    void Reset(GameStatus state)
    {
        // Arrays are recreated only on Playing or Tutorial, which clears all selections. Their
        // size of 10 means fingerIds must stay below 10.
        if(state == GameStatus.Playing || state == GameStatus.Tutorial)
        {
            // Initial arrays
            SelectCars = new GameObject[10];
            lastSelectCars = new GameObject[10];
            carMovement = new CarMovementController[10];
            m_PrevTouchList = new Vector3[10];
            m_CurrentTouchList = new Vector3[10];
            m_TimeStartList = new float[10];
        }
    }

    void GetStartTouch(Vector3 pos, int fingerID)
    {
        m_IsDrag = true;

        RaycastHit hit;
        // Cast ray and detect the layer with layerMark parameter
        Ray ray = Camera.main.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, 1000f, layerMark))
        {
            // A hit on any other layer in layerMark clears this finger's selection and returns.
            if (hit.collider.gameObject.layer != Global_Layers.Ground) { SelectCars[fingerID] = null; return; }
            // First time detect
            m_TimeStartList[fingerID] = Time.time;
            m_PrevTouchList[fingerID] = new Vector3(hit.point.x, 0.0f, hit.point.z);
            m_CurrentTouchList[fingerID] = m_PrevTouchList[fingerID];

            // Picks the active car nearest the touch; 2000 only seeds the search. A nearest car
            // farther than Auto_Find_Range is rejected.
            float minDistance = 2000f;
            SelectCars [fingerID] = null;
            // Find the car nearest with touch position
            for (int i = 0; i < Manager_Pool.sInstance.carActivationList.Count; i++) 
            {
                float distance = Vector3.Distance (m_PrevTouchList [fingerID], Manager_Pool.sInstance.carActivationList [i].transform.position);
                if (distance < minDistance) 
                {
                    SelectCars [fingerID] = Manager_Pool.sInstance.carActivationList [i];
                    minDistance = distance;
                }
            }
            // Cancel found car if distance is too far
            if (minDistance > Auto_Find_Range) 
            {
                SelectCars [fingerID] = null;
                return;
            } 
            // Cached so later phases of this finger skip GetComponent.
            carMovement [fingerID] = SelectCars [fingerID].GetComponent<CarMovementController> ();
            carMovement [fingerID].ChangeColorSelectedCar ();
        }
        else
        {
            // Reset everything when mouse doesn't touch the road that has car on
            SelectCars[fingerID] = null;
        }
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if (Global_Settings.s_GameStatus == GameStatus.Playing || Global_Settings.s_GameStatus == GameStatus.Tutorial)
        {
            // Return when no finger touch
            if (Input.touchCount <= 0) return;
            // Each touch is routed by phase. Canceled touches are not handled.
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.touches[i].phase == TouchPhase.Began)
                {
                    GetStartTouch(Input.touches[i].position, Input.touches[i].fingerId);
                }
                else if (Input.touches[i].phase == TouchPhase.Ended)
                {
                    GetEndTouch(Input.touches[i].fingerId);
                }
                else if (Input.touches[i].phase == TouchPhase.Moved || Input.touches[i].phase == TouchPhase.Stationary)
                {
                    ProcessDrag(Input.touches[i].position, Input.touches[i].fingerId);
                }
            }
        }
    }

    void GetEndTouch(int ID = 0)
    {
        // Cancel un-selected car
        if (SelectCars[ID] == null) return;
        CarMovementController carMovementScipt = carMovement[ID];
        // The distance is this finger's, from its start point to its last drag point (the start
        // point itself when it did not drag). A release at or below detectMinRange counts as a
        // tap and slows the car unless it is already slowed.
        if (Vector3.Distance(m_CurrentTouchList[ID], m_PrevTouchList[ID]) * 10 <= detectMinRange)
        {
            if (!carMovementScipt.isSlow)
            {
                if (Tutorial_Game.instance && Global_Settings.s_GameStatus == GameStatus.Tutorial)
                    Tutorial_Game.instance.Tutorial_Close();

                carMovementScipt.Slow();
            }

        }
        carMovementScipt.isSlow = false;
        SelectCars[ID] = null;
        m_IsDrag = false;
    }

    void MakeCarAccelerate(CarMovementController car, int ID)
    {
        // Apply speed and make car can't slow down
        car.isSlow = false;
        // Clearing the selection makes later drag and end events for this finger return early, so
        // one swipe gives one acceleration.
        lastSelectCars[ID] = SelectCars[ID];

        // Reset value
        SelectCars[ID] = null;
    }

    // Calcuate distance when player drag mouse
    void ProcessDrag(Vector3 pos, int ID = 0)
    {
        // Cancel if null
        if (SelectCars[ID] == null) return;
        CarMovementController carMovementScipt = carMovement[ID];
        // Detect the layer with LayerMark value that set manual in editor
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(pos);
        // Points are flattened to y 0. The swipe angle is measured against the car's backward
        // direction.
        if (Physics.Raycast(ray, out hit, 1000f, layerMark))
        {
            // Save current touch position
            m_CurrentTouchList[ID] = new Vector3(hit.point.x, 0.0f, hit.point.z);
            // Calcuate angle between selected cars in game and swipe direction
            float angle = Mathf.Abs(Vector3.Angle((m_CurrentTouchList[ID] - m_PrevTouchList[ID]), -SelectCars[ID].transform.forward));
            // Calcuate the length between swipe start and end point
            m_Distance = Vector3.Distance(m_CurrentTouchList[ID], m_PrevTouchList[ID]) * 10;
            // Only make car can detect and accelarate
            if (angle <= detectAngle)
            {
                // World distance is scaled by 10. For example, a 3.5-unit swipe gives 35: above
                // min 30 and below max 40, so Accelerate receives 35 × 3 = 105. A 5-unit swipe
                // gives 50, which exceeds the max.
                if (m_Distance > detectMaxRange)
                {   // Swipe length is bigger than expected max multiply speed factor
                    carMovementScipt.AccelerateMax();
                    
                    MakeCarAccelerate (carMovementScipt, ID);
                    return;
                }
                else if (m_Distance > detectMinRange)
                {   // Swipe length is smaller than expected max, multiply speed factor based on distance
                    carMovementScipt.Accelerate(m_Distance * factor);

                    MakeCarAccelerate(carMovementScipt, ID);
                    return;
                }
            }

            // Holding longer than detectTime without a qualifying swipe slows the car. This is
            // skipped while isSlow is set.
            if ((Time.time - m_TimeStartList[ID]) > detectTime)
            {
                if (!carMovementScipt.isSlow)
                {
                    if (Tutorial_Game.instance && Global_Settings.s_GameStatus == GameStatus.Tutorial)
                        Tutorial_Game.instance.Tutorial_Close();
                    carMovementScipt.Slow();
                }
            }
        }
    }
}
