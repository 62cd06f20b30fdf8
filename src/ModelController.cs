/*
 * Turns touch input into rotation and zoom of the model. One-finger drags spin the first child
 * about its local Z and tilt this object about X, two-finger pinches scale it, and lifting the
 * finger starts a fading coast spin. Update applies the input, then LateUpdate clamps the tilt to
 * ±40 degrees and the scale to 0.0004–0.0009 and forces the other Euler angles. OnDisable restores
 * the starting pose.
 */
using UnityEngine;

public class ModelController : MonoBehaviour
{
    //记录数据,进行计算
    private bool isStart = true;
    private Vector3 startPos1;
    private Vector3 startPos2;
    private Vector3 endPos1;
    private Vector3 endPos2;

    private float deltaX;
    private float deltaY;
    float spinSpeed;        //记录模型每次滑动时，自旋速度
    bool isStop;            //记录模型自旋残余动画
    bool isRightward = false; //记录滑动方向
    float startDis;         //第一次双指距离
    float endDis;

    void Update()
    {
        #region 滑动结束后，模型自旋残余动画
        // Coast spin after a drag ends. It stops once spinSpeed reaches exactly 0, or earlier when
        // a stationary touch clears isStop.
        if (isStop)
        {
            // Each frame keeps (1 - 7*deltaTime) of spinSpeed. At 60 fps that is about 88%, so after
            // one second only about 0.06% remains.
            spinSpeed = Mathf.Lerp(spinSpeed, 0, Time.deltaTime * 7);
            transform.GetChild(0).Rotate(new Vector3(0, 0, spinSpeed) * Time.deltaTime * 50, Space.Self);
            if (spinSpeed == 0)
            {
                isStop = false;
            }
        }
        #endregion

        #region 双指缩放
        if (Input.touchCount == 2)
        {
            //记录双指开始触屏，开始时手指坐标
            if (isStart)
            {
                startPos1 = Input.GetTouch(0).position;
                startPos2 = Input.GetTouch(1).position;
                isStart = false;
            }

            //当手指开始移动时
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                //记录手指结束触屏的坐标
                endPos1 = Input.GetTouch(0).position;
                endPos2 = Input.GetTouch(1).position;

                //记录手指开始和滑动结束时手指间的距离
                startDis = Vector3.Distance(startPos1, startPos2);
                // startDis uses the anchor recorded when the gesture began, so holding the fingers
                // apart keeps scaling on each moving frame rather than by the last frame's change
                // alone.
                endDis = Vector3.Distance(endPos1, endPos2);

                //缩放模型
                if (endDis > startDis)
                {
                    // Example: spreading from 200 to 300 px adds 100 * 0.00001 * (1/60), about
                    // 0.0000167 per axis per frame at 60 fps. LateUpdate trims any overshoot past
                    // the limit.
                    if (transform.localScale.x <= 0.0009)
                    {
                        transform.localScale += Vector3.one * (endDis - startDis) * 0.00001f * Time.deltaTime;
                    }
                }
                else
                {
                    if (transform.localScale.x >= 0.0004)
                    {
                        transform.localScale -= Vector3.one * (startDis - endDis) * 0.00001f * Time.deltaTime;
                    }
                }
            }
            else
            {
                // If neither finger moves this frame, the next moving frame records a fresh
                // anchor, so the pinch restarts from the current positions.
                isStart = true;
            }
        }
        else
        {
            startPos1 = Vector3.zero;
            startPos2 = Vector3.zero;
            endPos1 = Vector3.zero;
            endPos2 = Vector3.zero;
        }
        #endregion

        #region 单手滑动
        if (Input.touchCount == 1)
        {
            //手指滑动
            if (Input.touches[0].phase == TouchPhase.Moved)
            {
                #region//设定模型旋转
                deltaX = Input.GetTouch(0).deltaPosition.x;
                deltaY = Input.GetTouch(0).deltaPosition.y;
                // Example: a 6-pixel horizontal move at 60 fps spins the child by 6 * 10 / 60 = 1
                // degree.
                transform.GetChild(0).localEulerAngles += new Vector3(0, 0, -deltaX) * Time.deltaTime * 10;
                transform.localEulerAngles += new Vector3(-deltaY, 0, 0) * Time.deltaTime * 10;
                #endregion

                #region//记录模型旋转方向
                // A deltaX of zero keeps the last direction.
                if (deltaX > 0)         //X正方向
                {
                    isRightward = true;
                }
                else if (deltaX < 0)    //X负方向
                {
                    isRightward = false;
                }
                #endregion
            }

            //模型的速度控制
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                // A rightward drag rotates toward negative Z, so spinSpeed = -0.5 keeps the coast
                // going the same way.
                if (isRightward)
                {
                    spinSpeed = -0.5f;
                }
                else
                {
                    spinSpeed = 0.5f;
                }
                // Rotate scales spinSpeed by 50 per second, so 0.5 starts the coast at about 25
                // degrees per second.
                isStop = true;
            }

            //模型的手指在屏幕上保持不动
            if (Input.GetTouch(0).phase == TouchPhase.Stationary)
            {
                // A finger held still cancels the coast.
                isStop = false;
                deltaX = 0;
            }
        }
        #endregion
    }

    private void LateUpdate()
    {
        // Rebuilds the rotation each frame from the clamped X tilt and fixed Y and Z values,
        // discarding any Y or Z drift. realRX maps 350 to -10 so the clamp works across 0.
        transform.localRotation = Quaternion.Euler(Mathf.Clamp(realRX, -40, 40), -177.495f, 40.169f);
        // All three axes take x's clamped value, which keeps the scale uniform.
        transform.localScale = new Vector3(Mathf.Clamp(transform.localScale.x, 0.0004f, 0.0009f),
                                           Mathf.Clamp(transform.localScale.x, 0.0004f, 0.0009f),
                                           Mathf.Clamp(transform.localScale.x, 0.0004f, 0.0009f));
    }

    float realRX
    {
        get
        {
            //通过localEulerAngles获取的值范围是(0,360)
            //将((0,360))的范围，转换为(-180f,180f)
            if (transform.localEulerAngles.x > 180)
            {
                return transform.localEulerAngles.x - 360;
            }
            return transform.localEulerAngles.x;
        }
    }

    private void OnDisable()
    {
        // Resets the tilt and zeroes the child's spin, so the model reopens in its default pose.
        // -33.312 already lies inside the ±40 clamp.
        transform.localEulerAngles = new Vector3(-33.312f, -177.495f, 40.169f);
        transform.GetChild(0).localEulerAngles = Vector3.zero;
    }
}
