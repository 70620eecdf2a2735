/*
 * Keeps an endless road and its traffic recycling around the player vehicle. Update moves the
 * traffic groups and the fast car forward each frame, FixedUpdate writes forward speed to a label,
 * and OnTriggerEnter reacts to tagged triggers by moving road pieces, trigger colliders, traffic
 * cars, the fast car and the gas station ahead of or behind the player's z position. Each road
 * recycle in either direction also calls fule, which spends one fuel unit, updates the gauge
 * sprite and zeroes engine power once the counter runs out. reFullFule restores the engine values
 * cached in Start, so Start must have run first.
 */
using UnityEngine;
using VehiclePhysics;
using UnityEngine.UI;
using System.Collections;

public class carControl : VehicleBehaviour {

	public GameObject smallCarandTurksParentGameObject;
	public GameObject parnetSmallCarTop;
	public GameObject parnetSmallCarDown;
    /// <summary>
    /// Traffic cars recycled one by one by the small-car triggers; every slot must be assigned, and
    /// each car's index also shifts its x offset.
    /// </summary>
    public GameObject[] smallcar1 = new GameObject[6];

	public GameObject fastCar;
    /// <summary>
    /// Fast-car models; changeFastCar only switches between the first two entries.
    /// </summary>
    public GameObject[] fastCarArray = new GameObject[3];

	public GameObject road1R;
	private GameObject colliderFront;
	public GameObject road2L;
	public GameObject road3R;
	public GameObject road4L;
	private GameObject colliderRear;
	private GameObject gasStaion;
	private GameObject aiHorn;

	private AudioSource audio;
    private GameObject smallCarHitByPlayer;

	private bool aiCarMove=true;

	/// <summary>
	/// Net count of road recycles: forward recycles add one and backward ones subtract one, and gas
	/// station placement depends on it being a multiple of five.
	/// </summary>
	private int roadRecycleCounter;
    private carPlayerContrl carPlayer;
    public GameObject FuleOverShowPanel;
    /// <summary>
    /// Fuel units left; each fule call reads it to pick the gauge and then subtracts one, and
    /// reFullFule resets it to 4.
    /// </summary>
    public int fullCounter= 4;
    public UnityEngine.UI.Text speedText;
    public UnityEngine.UI.Image fuleImage;
    private UnityEngine.UI.Text DistanceTXT;
    /// <summary>
    /// Remaining distance shown in the Distance label, lowered by one on forward road recycles
    /// only.
    /// </summary>
    private int distanceQassim=430;
    /// <summary>
    /// Engine values cached in Start so reFullFule can restore them after fule zeroes them.
    /// </summary>
    private float peakRpm, peakRpmTorque;
	// Use this for initialization
	void Start () {

		colliderFront = GameObject.FindGameObjectWithTag ("Collider1ToRePosRoad");
		colliderRear = GameObject.FindGameObjectWithTag ("Collider2ToRePosRoad");
		aiHorn = GameObject.FindGameObjectWithTag ("AIHorn");
        gasStaion = GameObject.FindGameObjectWithTag("Gas");

        carPlayer = GameObject.FindGameObjectWithTag("firstScriptInScene").GetComponent<carPlayerContrl>();

        DistanceTXT= GameObject.FindGameObjectWithTag("Distance").GetComponent<UnityEngine.UI.Text>();
        DistanceTXT.text = distanceQassim.ToString();


		audio =aiHorn.GetComponent<AudioSource>();
        // Starts with one fast-car model active, and fule(false) spends the first unit, so after
        // Start the counter is 3 and the gauge shows sprite 3.
        changeFastCar();
        VPVehicleController Vp = GetComponent<VPVehicleController>();
        peakRpm = Vp.engine.peakRpm;
        peakRpmTorque = Vp.engine.peakRpmTorque;
        fule(false);

	}




    // Update is called once per frame
    void Update()
    {

        parentOfSmallcar();
        smallCarandTurksParentMove();
        fastSmalCar();
	
	}

   

    void FixedUpdate()
    {
        Vector3 velocity = vehicle.cachedRigidbody.velocity;
        // Projecting velocity on the forward axis gives signed forward speed in m/s, negative when
        // reversing; multiplying by 3.6 converts to km/h, so 10 m/s shows as 36.
        float speed = Vector3.Dot(velocity, transform.forward);
        speed *= 3.6f;

        // The format string rounds to a whole number with no decimal point.
        speedText.text = speed.ToString("0.");
    }

	void OnTriggerEnter(Collider other){

        // All repositioning below is relative to the player's z at the moment of contact.
        float pos =this.transform.position.z;


        if (other.gameObject.tag=="PlayerWantGas"){

            carPlayer.showGasButton.SetActive(true);

        }


        if (other.gameObject.tag=="ColiderSmallCar"){

            // Only cars at or behind the player are moved; each lands 80 to 180 units ahead with x
            // in [-4, 2.2) plus its index, so car 3 gets x between -1 and 5.2.
            for(int i=0;i<smallcar1.Length;i++){

               if(smallcar1[i].transform.position.z>pos){

                print("Dont re posion small car************");

                }else{

                    float randomNumberX=Random.Range(-4f,2.2f);
			        float randomNumz=Random.Range(80f,180f);

			        Vector3 reloadPosSamllCar=new Vector3(randomNumberX+i,0.8f,pos+randomNumz);
			        smallcar1[i].transform.position=reloadPosSamllCar;

                    }
            }

			Vector3 reloadSmallCarParent =new Vector3 (0f, 0.7f, this.transform.position.z + 150f);
			Vector3 reloadSmallCarParentDown =new Vector3 (0f, 0.7f, this.transform.position.z - 150f);
			
            // The fast car is recycled only if it is behind, getting a new random model and a spot
            // 80 to 120 ahead with x between -10 and -6.
            if(fastCar.transform.position.z>pos){

                print("Dont re posion fast car");

            }else{

                changeFastCar();
                float randomNumberX2= Random.Range(-10f,-6f);
                float randomNumz2=Random.Range(80f,120f);
                Vector3 reloadFastCar=new Vector3(randomNumberX2,0.7f,pos+randomNumz2);
		        fastCar.transform.position=reloadFastCar;

            }
		
			// Both group parents are set 150 units ahead and behind whatever the checks above
			// decided.
			parnetSmallCarTop.transform.position=reloadSmallCarParent;
		    parnetSmallCarDown.transform.position=reloadSmallCarParentDown;

       

		}

		if (other.gameObject.tag == "ColiderSmallCarDown") {

            // Mirror of the forward case: cars ahead of the player are placed 80 to 180 units
            // behind.
            for(int i=0;i<smallcar1.Length;i++){

                 if (smallcar1[i].transform.position.z < pos) {

			         print ("+---+-+-+-+-+++++");

                   }else{

				    float randomNumberX= Random.Range(-4f,2.2f);
				    float randomNumz=Random.Range(80f,180f);

				    Vector3 reloadPosSamllCar=new Vector3(randomNumberX+i,0.8f,pos+randomNumz*-1);
				    smallcar1[i].transform.position=reloadPosSamllCar;
                     }
                }

			// Unlike the forward case, the fast car is always moved here, 50 to 100 units behind.
			changeFastCar();
			float randomNumberX2= Random.Range(-10f,-6f);
			float randomNumz2=Random.Range(50f,100f);
			Vector3 reloadFastCar=new Vector3(randomNumberX2,0.7f,pos+randomNumz2*-1);
			fastCar.transform.position=reloadFastCar;

				
			// The upper group goes 200 ahead here, not 150 as in the forward case.
			Vector3 reloadSmallCarParent =new Vector3 (0f, 0.7f, pos + 200f);
			Vector3 reloadSmallCarParentDown =new Vector3 (0f, 0.7f, pos - 150f);
			parnetSmallCarTop.transform.position=reloadSmallCarParent;
			parnetSmallCarDown.transform.position=reloadSmallCarParentDown;
		}


		if (other.gameObject.tag == "Collider1ToRePosRoad") {
				
				// Forward recycle: the counter, the distance label and the fuel each step once per
				// segment.
				roadRecycleCounter=roadRecycleCounter +1;

                    distanceQassim=distanceQassim-1;      
                    DistanceTXT.text=distanceQassim.ToString();
                    print(distanceQassim);
                    fule (false);

				// The road piece and this trigger move together to 442.7 ahead of the player, and
				// the rear trigger is placed 30 behind.
				Vector3 reloadFront=new Vector3 (0.1f, 0.03f, pos + 442.7f);
				road1R.transform.position=reloadFront;

				other.gameObject.transform.position=reloadFront;

				changePosColliderRear(pos);

                // Every fifth net recycle (counter 5, 10, 15) puts the gas station 300 ahead;
                // backward recycles lower the counter, so the same value can be reached again.
                if(roadRecycleCounter%5==0){
                    
                    Vector3 reloadGasStaion=new Vector3(0f,0f,pos+300);
                    gasStaion.transform.position=reloadGasStaion;

                }

		} 

		if (other.gameObject.tag == "Collider2ToRePosRoad") {
               
				// Backward recycle undoes one count but still spends fuel; the road and trigger go
				// 442.7 behind and the front trigger 20 ahead.
				roadRecycleCounter= roadRecycleCounter-1;
				print("Distance1 = "+roadRecycleCounter);
                fule (false);
				Vector3 reloadFront=new Vector3 (0.1f, 0.03f, pos - 442.7f);
				road1R.transform.position=reloadFront;
				other.gameObject.transform.position=reloadFront;
				changePosColliderFront(pos);

		}

        if (other.gameObject.tag == "AI")
        {
            // Nudges the struck car sideways by 1.5 times the frame time and sets its height, then
            // detaches it from the moving group so it stops travelling with the traffic until
            // stopAI reattaches it.
            Vector3 reloadAI = new Vector3(other.gameObject.transform.position.x + 1.5f * Time.deltaTime, 0.84f, other.gameObject.transform.position.z);
            other.gameObject.transform.position = reloadAI;
            smallCarHitByPlayer = other.gameObject;

            smallCarHitByPlayer.gameObject.transform.parent = null;
            // The car is passed to the coroutine directly, so overlapping hits each reattach their
            // own car even though the field is overwritten.
            StartCoroutine(stopAI(smallCarHitByPlayer));

        }


    
	}

    /// <summary>
    /// Reattaches the bumped car when the wait ends.
    /// </summary>
    IEnumerator stopAI(GameObject smallCar){

        yield return new WaitForSeconds(0.8f);
        smallCar.transform.parent = smallCarandTurksParentGameObject.transform;
    }

	private void changePosColliderFront(float playerPosTag){

		// Places the front trigger 20 units ahead of the given z at the road's x and height.
		Vector3 change=new Vector3(0.1f,0.03f,playerPosTag+20f);
		colliderFront.gameObject.transform.position=change;


	}



	private void changePosColliderRear(float playerPosTag){

		// Places the rear trigger 30 units behind the given z.
		Vector3 change=new Vector3(0.1f,0.03f,playerPosTag-30f);
		colliderRear.gameObject.transform.position=change;


	}


	private void parentOfSmallcar(){
		// Translate uses local axes, so both groups advance along their own forward direction, the
		// upper at 10 and the lower at 8 units per second.
		parnetSmallCarTop.transform.Translate(0f,0f,10f* Time.deltaTime);
		parnetSmallCarDown.transform.Translate(0f,0f,8f* Time.deltaTime);



	}

	private void smallCarandTurksParentMove(){
            
            // The main traffic group travels at the same 10 units per second as the upper group
            // while aiCarMove is true.
            if(aiCarMove==true)
            {
                smallCarandTurksParentGameObject.transform.Translate(0f,0f,10f* Time.deltaTime);

                 }


	}

	void OnTriggerExit(Collider other){

        // Hides the gas button that the matching enter handler shows, so it is visible only inside
        // the zone.
        if (other.gameObject.tag=="PlayerWantGas"){

            carPlayer.showGasButton.SetActive(false);

        }



    }


	private void fastSmalCar(){

		// The fast car moves at 25 units per second, faster than the traffic groups.
		fastCar.transform.Translate( 0f,0f,25f * Time.deltaTime);

	}


	private void changeFastCar(){

		// Integer Random.Range excludes the upper bound, so the result is 0 or 1; the chosen model
		// is enabled and the other disabled.
		int randomModel = Random.Range (0, 2);

        fastCarArray [randomModel].SetActive (true);

		if (randomModel == 0) {

			fastCarArray [1].SetActive (false);

		} else {
			
			fastCarArray [0].SetActive (false);
		}
	}


    public void fule(bool fullPlayerCar){

        print("in fule out of case  "+fullCounter);

        // The switch reads the counter before the decrement at the end, so a call with counter 1
        // shows the low gauge and leaves 0.
        switch(fullCounter){

        // Values 0 and 1 show the low sprite and play the low-fuel sound, looked up by tag on each
        // call.
        case 0:
        case 1:
               
                 // show all finish fule off or fule text show over 
      
                fuleImage.sprite =Resources.Load<Sprite>("fLow");
                GameObject.FindGameObjectWithTag("Fuel_low_sound").GetComponent<AudioSource>().Play();

            break;
            case 2:

               // show fule 2
                fuleImage.sprite = Resources.Load < Sprite > ("4");
                break;
            case 3:
            case 4:
            case 5:
            case 6:

                // show fule 3
                fuleImage.sprite = Resources.Load < Sprite > ("3");
                break;


             case 7:
             case 8:
             case 9:
             case 10:

                // show fule 4
                fuleImage.sprite = Resources.Load < Sprite > ("2");
                break;


            case 11:
            case 12:
            case 13:
            case 14:

                // show fule 5
                fuleImage.sprite =Resources.Load < Sprite > ("fFull");
                break;

            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:

                // show fule 6
                fuleImage.sprite =Resources.Load < Sprite > ("fFull");
                break;

            // Reached for any value outside 0 to 20: shows the out-of-fuel panel and zeroes peak
            // rpm and torque. Starting from 3 after Start, recycles show 3, 2, 1 and 0, and the
            // next finds -1 and lands here.
            default:

                print("in fule case defulte " + fullCounter);
                FuleOverShowPanel.SetActive(true);
                VPVehicleController Vp = GetComponent<VPVehicleController>();
            
                Vp.engine.peakRpm = 0f;
                Vp.engine.peakRpmTorque = 0f;

            break;

        }
        // The decrement runs after every case, default included, so the counter keeps falling
        // below zero.
        fullCounter = fullCounter - 1;
        
    }
      public void reFullFule(){

        // Setting 4 and calling fule shows sprite 3 and leaves the counter at 3, the same state as
        // after Start.
        fullCounter = 4;
        fule(true);
        FuleOverShowPanel.SetActive(false);
        // Restores the engine values cached in Start, undoing the default case.
        VPVehicleController Vp = GetComponent<VPVehicleController>();
        Vp.engine.peakRpm = peakRpm;
        Vp.engine.peakRpmTorque = peakRpmTorque;
      }
    private void rePostionRoads(){  
}

}
