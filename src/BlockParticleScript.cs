/*
 * Pulses an object's scale and then removes it. It grows by a tenth of its starting scale per step
 * for five steps, then shrinks by the same step until it reaches zero and destroys itself. Steps
 * are gated by a small timer rather than applied unconditionally.
 */
using UnityEngine;

/*
 # ブロック上で破壊時に流れるパーティクル用処理. #
 */
public class BlockParticleScript : MonoBehaviour
{
    [SerializeField]
    private bool ScaleUpEndFlag;
    private float ParticleScaleUpTime;
    [SerializeField]
    private int ScaleUpCnt;

    [SerializeField]
    private float ScaleUpDownParamX, ScaleUpDownParamY, ScaleUpDownParamZ;

    /// <summary>
    /// ScaleUpTime is shorter than a normal frame, so in practice one step fires per frame. Five
    /// growth steps end at 1.5 times the start scale, so fifteen shrink steps follow before zero.
    /// </summary>
    private float ScaleUpTime = 0.0005f, ScaleUpEndCnt = 5;

    // Start is called before the first frame update
    private void Start()
    {
        ScaleUpDownParamX = this.gameObject.transform.localScale.x / 10;
        ScaleUpDownParamY = this.gameObject.transform.localScale.y / 10;
        ScaleUpDownParamZ = this.gameObject.transform.localScale.z / 10;
    }

    // Update is called once per frame
    private void Update()
    {
        ParticleScaleUpTime += Time.deltaTime;
        // Checked before stepping, so the zero reached on the previous frame triggers destruction.
        // Unity's Vector3 equality is approximate, so small float leftovers still count as zero.
        if (this.gameObject.transform.localScale == Vector3.zero)
        {
            Destroy(this.gameObject);
        }

        if (ParticleScaleUpTime > ScaleUpTime && !ScaleUpEndFlag)
        {
            this.gameObject.transform.localScale += new Vector3(ScaleUpDownParamX, ScaleUpDownParamY, ScaleUpDownParamZ);

            ParticleScaleUpTime = 0;

            ScaleUpCnt++;
        }
        else if(ParticleScaleUpTime > ScaleUpTime && ScaleUpEndFlag)
        {
            this.gameObject.transform.localScale -= new Vector3(ScaleUpDownParamX, ScaleUpDownParamY, ScaleUpDownParamZ);

            ParticleScaleUpTime = 0;
        }


        if (ScaleUpCnt >= ScaleUpEndCnt)
        {
            ScaleUpEndFlag = true;
        }
    }
}
