/*
 * Every frame, stretches the attached line from x -10 to x 15 and tiles its material texture along
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class lineRenderScal : MonoBehaviour
{
    LineRenderer rendr;

    void Start()
    {
        rendr = GetComponent<LineRenderer>();
    }

    void Update()
    {
        rendr.SetPosition(0, new Vector3(-10, 0, 0));
        rendr.SetPosition(1, new Vector3(15, 0, 0));

        // An x scale of 25 * 2 = 50 repeats the texture 50 times across the line's horizontal UV
        // range.
        rendr.material.mainTextureScale = new Vector2(25 * 2, 1);
    }
}
