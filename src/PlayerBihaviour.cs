/*
 * Drives the player's car in a straight race along the z axis. Start reads upgrade levels stored
 * in PlayerPrefs under keys built from the car type, and from them derives the top speed, the base
 * acceleration and a target speed for each gear. Update runs a state machine: 0 waits for
 * PlayerGo, 1 accelerates toward the current gear's target, 2 holds a pause after a shift while k
 * decays, and 3 means finished. GeerUp moves up one gear and grades the shift by the zone the
 * transmission gauge reports. Crossing the path length schedules Win or Lose four seconds later,
 * depending on the bot's end flag.
 */
using UnityEngine;

public class PlayerBihaviour : MonoBehaviour {
    private float pathLengt;
    private float currPath;
    private float startZ;
    public float maxSpeed;
    public int countGeer;

    [Header("MagazinParametrs")]
    public int magazinAccel;
    public int magazinMaxSpeed;
    public int magazinTransmission;


    private TransmissionBihaviour scriptTransmission;

    private int currGeer;
    private float currSpeed;
    private float nextSpeed;
    private float stepSpeed;
    /// <summary>
    /// Stays 0 until PlayerGo sets it to 1; GeerUp sets 2, and reaching the finish sets 3.
    /// </summary>
    private int state;
    private CarBihaviour carBih;
    public float startAccel;
    private float k;
    private float pause=5;
    private float[] gearSpeed;
    private float startAccelK;
    private float currAccelK;
    private Rigidbody rig;
    private float lastSpeed;
    // Use this for initialization
    void Start ()
    {
        startZ = transform.position.z;
        carBih = GetComponent<CarBihaviour>();
        magazinMaxSpeed = PlayerPrefs.GetInt(carBih.carType+"maxSpeed");
        magazinAccel = PlayerPrefs.GetInt(carBih.carType +"accel");
        magazinTransmission = PlayerPrefs.GetInt(carBih.carType+"transmission");


        // Example: a car type whose int value is 0 with max-speed level 2 gives 2500 + 100 + 200 =
        // 2800.
        maxSpeed = 2500 + ((int)carBih.carType + 1) * 100 + magazinMaxSpeed*100;
        // Each accel level adds 0.001, so level 3 gives 0.007.
        startAccelK = 0.004f+0.001f * magazinAccel;
        scriptTransmission = GameBihaviour.instance.GetTransmissions(magazinTransmission);
        scriptTransmission.SetTextGear(currGeer+1);
        scriptTransmission.SetTextMPH(0);

        gearSpeed = new float[countGeer];
        float temp = 0;
        for (int i = 0; i < gearSpeed.Length; i++)
        {
            // Targets are cumulative: with maxSpeed 2800 and three gears they are 1400, 2100 and
            // about 2566.7.
            temp += maxSpeed / (2 * (i+1));
            gearSpeed[i] = temp;
        }

        rig = GetComponent<Rigidbody>();

        currAccelK = startAccelK;
    }
    
    // Update is called once per frame
    void Update () {
        if(state!=3)
        {
            currPath = transform.position.z - startZ;
            ImageStrathBihaviour.instance.SetPlayerPos(currPath / GameBihaviour.instance.pathLength);

            // Setting state to 3 here keeps this block from running again, so Win or Lose is
            // invoked only once.
            if (currPath > GameBihaviour.instance.pathLength)
            {
                state = 3;
                rig.drag = 2 + Random.Range(-1.0f, 1.0f);
                carBih.BreakTorgue();
                if (k > 0)
                    k -= 0.05f;
                GameBihaviour.instance.SetSoundPitch(0);
                if (!BotBihaviour.instance.end)
                {
                    print(name + "Inwoke WIn");
                    Invoke("Win", 4);
                }
                else
                {
                    Invoke("Lose",4);
                }
            }
        }        

        if (state == 1)//ALLOW GEAR
        {
            // lastSpeed is the speed held at the last shift, so each gear ramps from there toward
            // its own target as k grows.
            currSpeed = Mathf.Lerp(lastSpeed, gearSpeed[currGeer], k);
            if (k<1)
            {
                // The step shrinks as k nears 1; from k = 0 with a factor of 0.004 the first step
                // is 1.3 × 0.004 = 0.0052. The last step can push k a little past 1, and Lerp
                // clamps it.
                k += (1-k+0.3f) * currAccelK;
                GameBihaviour.instance.SetSoundPitch(k);
            }
            carBih.SetSpeed(currSpeed);
        }
        else if(state == 2)//DENY GEAR
        {
            // k keeps falling for the whole pause, so a longer pause leaves less speed to build
            // from.
            if(pause>0)
                pause -= Time.deltaTime;
            else
            {
                rig.drag = 0.2f;
                state = 1;
            }
            if(k>0)
            {
                k -= 0.02f;
                GameBihaviour.instance.SetSoundPitch(k);
            }                
        }
        else if(state == 3)//WIN or LOSE
        {
            if(k>0)
            {
                k -= 0.05f;
            }
        }

        scriptTransmission.SetValue(k);
        // Velocity is cast to int before being doubled, so 12.7 shows as 24.
        scriptTransmission.SetTextMPH((int)rig.velocity.z*2);
    }

    [ContextMenu("GearUp")]
    public void GeerUp()
    {
        
        // Shifting needs k above 0.3, so tapping early in a gear or after the finish does nothing.
        if (state!=3 && currGeer<countGeer-1 && k>0.3f)
        {
            ZoneType typeZone = scriptTransmission.GetZone();
            currGeer++;
            lastSpeed = currSpeed;
            // Entering the top gear swaps in the end transmission gauge and carries the current k
            // over to it.
            if(currGeer == countGeer-1)
            {
                scriptTransmission.gameObject.SetActive(false);
                scriptTransmission = GameBihaviour.instance.GetEndTransmission();
                scriptTransmission.SetValueHard(k);
                scriptTransmission.gameObject.SetActive(true);
            }
            // Acceleration falls with each gear: with four gears, gear index 1 gets 0.75 of the
            // base factor.
            currAccelK = startAccelK*(1-(float)currGeer/countGeer);
            switch (typeZone)
            {
                case ZoneType.grаy:
                    TextControllerBihaviour.instance.GreyText();
                    pause = 1;
                    currAccelK *= 0.4f;
                    break;
                case ZoneType.blue:
                    TextControllerBihaviour.instance.BlueText();
                    currAccelK *= 0.6f;
                    pause = 0.8f;
                    break;
                case ZoneType.green:
                    TextControllerBihaviour.instance.GreenText();
                    pause = 0.4f;
                    break;
                case ZoneType.red:
                    TextControllerBihaviour.instance.RedText();
                    pause = 1.2f;
                    break;

            }
            scriptTransmission.SetValue(k);
            state = 2;
            rig.drag = 0.4f;
            scriptTransmission.SetTextGear(currGeer+1);
        }
    }

    public void PlayerGo(bool bonus)
    {
        print("PlayerGo");
        carBih.TimeSmoke();
        if (bonus)
            k = 0.2f;
        else
            k = 0f;
        state = 1;
    }

    public int GetCurrGear()
    {
        return currGeer;
    }

    private void Win()
    {
        GameBihaviour.instance.Win();
    }

    private void Lose()
    {
        GameBihaviour.instance.Lose();
    }
}
