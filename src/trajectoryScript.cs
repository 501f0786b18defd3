/*
 * Draws an aiming line while the pointer is held. The press position is stored as ballPos and the
 * current position as fingerPos. Up to numberOfDots of 40 scene dots, named Dot (0) through Dot
 * (39), are placed along the line between them. The dot container is shown while the pointer is
 * held and hidden on release.
 */
using UnityEngine;

public class trajectoryScript : MonoBehaviour
{
    public Sprite dotSprite;
    public bool changeSpriteAfterStart;
    public float initialDotSize;
    public int numberOfDots;
    public float dotSeparation;
    GameObject trajectoryDots;

    public Vector2 ballPos, fingerPos;

    public GameObject[] dots;

    // Use this for initialization
    void Start()
    {
        trajectoryDots = GameObject.Find("Trajectory Dots");
        trajectoryDots.transform.localScale = new Vector3(initialDotSize, initialDotSize, trajectoryDots.transform.localScale.z);
        // All 40 slots are filled, so dots needs at least 40 elements. All forty named objects
        // must also be active here, since GameObject.Find skips inactive objects.
        for (int i = 0; i < 40; i++)
        {
            dots[i] = GameObject.Find("Dot (" + i + ")");
            if (dotSprite != null)
                dots[i].GetComponent<SpriteRenderer>().sprite = dotSprite;
        }
        // Dots past numberOfDots are switched off once; raising numberOfDots later does not switch
        // them back on.
        for (int i = numberOfDots; i < 40; i++)
        {
            GameObject.Find("Dot (" + i + ")").SetActive(false);
        }

        trajectoryDots.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        // Clamped to the 40 dots gathered in Start.
        if (numberOfDots > 40)
        {
            numberOfDots = 40;
        }
        if (Input.GetMouseButtonDown(0))
        {
            // The world point's z is dropped when it is stored in a Vector2.
            ballPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
        if (Input.GetKey(KeyCode.Mouse0))
        {
            fingerPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            trajectoryDots.SetActive(true);

            for (int i = 0; i < numberOfDots; i++)
            {
                // Dots are placed at steps of 0.2 along the line. Vector2.Lerp clamps t to 0..1,
                // so dot 0 sits on ballPos and every dot from index 5 on sits on fingerPos.
                dots[i].transform.position = Vector2.Lerp(ballPos, fingerPos, i * 0.20f);


            }

        }
        if (Input.GetKeyUp(KeyCode.Mouse0))
        {
            if (trajectoryDots.activeInHierarchy)
            {
                trajectoryDots.SetActive(false);
            }
        }
    }
}
