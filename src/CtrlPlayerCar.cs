/*
 * Drives the player car or truck each frame. Update checks the road edges, then reads steering and
 * speed input: phone tilt on Android with control style 0, hState/vState copied from playerCar or
 * set elsewhere with style 1, and keys on other platforms. It turns the car, changes speed by the
 * vertical state, moves the transform and pulls the physics child subBody back under it. Speed
 * also feeds score, difficulty level, engine pitch, camera look points and skid-mark line
 * renderers. LateUpdate saves this frame's state so SetCarAudio can spot changes on the next
 * frame; ResetCar and ResetCarNow restore everything after a crash.
 */
using System.Collections.Generic;
using UnityEngine;

public class CtrlPlayerCar : MonoBehaviour {
    public ManageRoad manageRoad;
    /// <summary>
    /// Physics child: its velocity is zeroed every frame, and its world position is copied to this
    /// object before its local position is zeroed.
    /// </summary>
    public GameObject subBody;
    /// <summary>
    /// Holds the animation that DelayShakeCar plays.
    /// </summary>
    public GameObject bodyani;
    /// <summary>
    /// Handles crash effects, explosion, sparks, paint colours and the car body rigidbody that the
    /// reset methods restore.
    /// </summary>
    public UpdateRoad upRoad;
    // 两种状态，坦克和汽车
    public bool isTruck;
    // 速度
    public float speed;
    // 坦克的最大速度
    public float maxSpeed;
    // 最大加速度
    public float maxAccelerate;
    // 加速减速操作的变化曲线
    public AnimationCurve curve;
    // 减速曲线
    public AnimationCurve barkingCurve;
    // 转弯变化曲线
    public AnimationCurve rotateCurve;
    // 附着的道路对象
    public FollowTheRoad flRoad;
    // 轮子对象
    public List<GameObject> wheel = new List<GameObject>();
    // 转弯的灵敏度
    public float rotateSensitive;

    /// <summary>
    /// ACCELERATE, BARKING or NORMAL; each frame Update runs AccelerateCar, BarkingCar or
    /// NormalState to match.
    /// </summary>
    public VERTICALSTATE vState;

    /// <summary>
    /// LEFT, RIGHT or FORWARD, passed to RotateCar when steering does not come from tilt.
    /// </summary>
    public HORIZONTALSTATE hState;

    public OPERATEMODE operateMode;

    // 当前道路信息
    public RoadInfo curRoad;

    // 上一路段信息
    public RoadInfo preRoad;
    /// <summary>
    /// Set in Update when the car drifts past the lateral edge. RotateCar clears it only on a turn
    /// the other way, and it bends the tilt correction in AndroidRotateCar.
    /// </summary>
    public bool leftLimit;
    public bool rightLimit;
    // 是否在车上
    public bool inTheTruck;
    // 防止暂时停变化
    public bool stopMove;
    // 小车预
    // 用于人车合体
    public GameObject prefabPlayerCar;
    // 坦克减速的制动力
    public float bakingrate;
    // 微调车身
    public bool adjCar;
    // 车轮选择器
    public rotateCarSelf rotateSelf;
    // 红光渲染器
    public Renderer redLight;
    // 灰尘
    public GameObject LDust;
    public GameObject RDust;
    // 环境重置
    public bool resetFloor;
    // 两边的刹车印痕
    public bool LMaskFlag;
    /// <summary>
    /// LMaskFlag is true while coasting. The first braking frame with speed above zero clears it
    /// and pins point 0 of LMask, the left skid line, at LDust.
    /// </summary>
    public LineRenderer LMask;

    public bool RMaskFlag;
    public LineRenderer RMask;
    // 装载车对象
    public AIMoveCtrl truck;
    /// <summary>
    /// When this object is a truck on Android, it copies its steering and speed state from this
    /// car.
    /// </summary>
    public CtrlPlayerCar playerCar;
    //是否抖动车身
    public bool shakeCarFlag;

    // 上一次汽车的状态
    public VERTICALSTATE preVState;
    /// <summary>
    /// Speed saved in LateUpdate, so during Update it holds the previous frame's value.
    /// </summary>
    public float preSpeed;

    // 相机的看点，记得给汽车对象和相机挂上相关联的脚本
    public GameObject carCamLook;
    /// <summary>
    /// Only its z is driven, copied from carCamLook in SetCamPos.
    /// </summary>
    public GameObject roadCamLook;



    // 当前速度百分比
    public float speedTarPercent;
    /// <summary>
    /// Eased toward speedTarPercent in MoveCar and multiplied into movement. Distance and score use
    /// raw speed, so they still count up while this is near zero.
    /// </summary>
    public float curSpeedPercent;

    // 每帧只重复播放一次音效
    public bool playAccAudio;
    /// <summary>
    /// Smooths tilt input. AndroidRotateCar feeds it with update and reads smoothValue; both reset
    /// methods call reset on it.
    /// </summary>
    public FloatQueue floatQueue = new FloatQueue(64, 0.5f);
    // 设置左边的痕迹
    public bool lMaskSet = false;
    /// <summary>
    /// Turn skid requests. A left turn sets rMaskSet and a right turn sets lMaskSet. SetLMask and
    /// SetRMask clear them after 0.8 s of marking.
    /// </summary>
    public bool rMaskSet = false;

    // 打滑

    // 左边转弯轮胎打滑
    public bool rotateLMaskFlag = false;

    // 右边转弯轮胎打滑
    public bool rotateRMaskFlag = false;

    // 转弯长度计算
    public float countMaskLength = 0f;




    /// <summary>
    /// Runs after every Update in the frame, so the next frame's SetCarAudio compares the new
    /// vState with this one.
    /// </summary>
    void LateUpdate() {
        preVState = vState;
        preSpeed = speed;
    }

    // 发动机声音随着坦克的速度变化
    public void SetCarAudio() {
        // Engine pitch grows in a straight line with speed: 0.5 at rest, 1.25 at half maxSpeed and
        // 2.0 at maxSpeed.
        AudioController.adCtl.effect_NormalDrive2.pitch = speed / maxSpeed * 1.5f + 0.5f;
        // Sound changes only when the state changes. Entering BARKING plays the brake sound and
        // stops the engine loop; any other change restarts the engine loop.
        if (preVState != vState) {
            if (preVState != VERTICALSTATE.BARKING && vState == VERTICALSTATE.BARKING) {
                AudioController.playSound(AudioName.effect_BrakeCar);
                AudioController.stopSound(AudioName.effect_NormalDrive2);
                return;
            } else {
                AudioController.playSound(AudioName.effect_NormalDrive2);
            }
        }
    }

    // Use this for initialization
    void Start() {
        inTheTruck = false;
    }

    
    // 坦克操作状态切换，加速，惯性，刹车
    // 坦克转向功能

    // Update is called once per frame
    void Update() {
        // 汽车越过道路边界
        CheckPassWall();
        // 车身矫正，车头靠近道路
        if (curRoad.roadType == ROADTYPE.NARROW) {
            // Lateral offset in the followed road's local space. On NARROW roads beyond ±3 it sets
            // a limit and adjCar; on other roads it is ±6, and DIVIDE roads never set one. In this
            // file only the reset methods clear adjCar.
            if (flRoad.transform.InverseTransformPoint(transform.position).x > 3) {
                rightLimit = true;
                adjCar = true;
            } else {
                if (flRoad.transform.InverseTransformPoint(transform.position).x < -3) {
                    leftLimit = true;
                    adjCar = true;
                }
            }
        } else {
            if (curRoad.roadType != ROADTYPE.DIVIDE) {
                if (flRoad.transform.InverseTransformPoint(transform.position).x > 6) {
                    rightLimit = true;
                    adjCar = true;
                }
                else {
                    if (flRoad.transform.InverseTransformPoint(transform.position).x < -6) {
                        leftLimit = true;
                        adjCar = true;
                    }
                }
            }
        }
        // On Android a truck copies playerCar's state. In TV mode it always accelerates and copies
        // only the steering (style 1) or nothing else.
        if (isTruck) {
            // 修改车辆状态
            if (Application.platform == RuntimePlatform.Android) {
                // 最大的手机模式
                if (GlobalInf.isTVMode) {
                    
                    if (GlobalInf.controlStyle == 1) {
                        vState = VERTICALSTATE.ACCELERATE;
                        
                        hState = playerCar.hState;
                    } else {
                        vState = VERTICALSTATE.ACCELERATE;
                    }
                }
                else {
                    
                    if (GlobalInf.controlStyle == 1) {
                        hState = playerCar.hState;
                        vState = playerCar.vState;
                    } else {
                        vState = playerCar.vState;
                    }
                }
            }
        }
        // Wheels spin at a fixed rate whatever the speed, and only for the car when it is not in
        // the truck.
        if (!isTruck) {
            if (!inTheTruck) {
                RotateWheel();
            }
        }
        // Clearing physics velocity keeps movement coming only from MoveCar's direct position
        // change.
        subBody.rigidbody.velocity = Vector3.zero;

        // Tilt steering is skipped while Time.timeScale is 0, so the car does not turn while
        // paused. Style 1 steers with hState, which is set outside the keyboard branch.
        if (Application.platform == RuntimePlatform.Android && GlobalInf.controlStyle == 0) {
            if (!stopMove) {
                if (Time.timeScale != 0)
                    // 拿到重力感应的器件   
                    AndroidRotateCar();
            }
        } else if (Application.platform == RuntimePlatform.Android && GlobalInf.controlStyle == 1) {
            if (!stopMove) {
                RotateCar(hState);
            }
        } else {
            // 加速
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) {
                // Key presses only switch state on the frame a key goes down. Releasing any of the
                // four keys returns to NORMAL, even if another one is still held.
                ChangeVState(VERTICALSTATE.ACCELERATE);
            } // 刹车
            else {
                if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) {
                    ChangeVState(VERTICALSTATE.BARKING);
                } // 手离开按键
                else {
                    if (Input.GetKeyUp(KeyCode.W) || Input.GetKeyUp(KeyCode.S) || Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow)) {
                        ChangeVState(VERTICALSTATE.NORMAL);
                    }
                }
            }
            // 改变方向
            // 往左
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) {
                // Skid sides are crossed: turning left requests the right mark and turning right
                // the left mark.
                ChangeHState(HORIZONTALSTATE.LEFT);
                rMaskSet = true;
                lMaskSet = false;
            } else {
                if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) {
                    ChangeHState(HORIZONTALSTATE.RIGHT);
                    rMaskSet = false;
                    lMaskSet = true;
                } else {
                    if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D) || Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)) {
                        ChangeHState(HORIZONTALSTATE.FORWARD);
                        rMaskSet = false;
                        lMaskSet = false;
                    }
                }
            }
            // Called even with FORWARD, so the car eases back to the road heading when no key is
            // held.
            if (!stopMove)
                RotateCar(hState);
        }
        // 坦克状态变换
        if (vState == VERTICALSTATE.ACCELERATE) {
            // Speed changes after steering but before MoveCar, so the new speed is used in this
            // same frame.
            AccelerateCar();
        } else {
            if (vState == VERTICALSTATE.BARKING) {
                BarkingCar();
            } else {
                NormalState();
            }
        }
        // Any frame spent braking, or with no turn request, sets the rotate flags, so the next
        // turn skid starts a new line instead of stretching the old one.
        if (!stopMove) {
            MoveCar();
            // 同步主对象与物理对象
            transform.position = subBody.transform.position;
            subBody.transform.localPosition = Vector3.zero;
            if (lMaskSet && vState != VERTICALSTATE.BARKING) {
                SetLMask();
            } else {
                rotateLMaskFlag = true;
            }
            if (rMaskSet && vState != VERTICALSTATE.BARKING) {
                SetRMask();
            } else {
                rotateRMaskFlag = true;
            }
        }

        // 修改自家坦克的前进方向
        if (flRoad.pathList.Count == 0) {
            return;
        }
        // When flRoad reports its first path point passed, that point becomes prePath and leaves
        // the list. With no points left, audio and camera are not updated this frame.
        if (flRoad.PassPathCol()) {
            flRoad.prePath = flRoad.pathList[0];
            flRoad.pathList.RemoveAt(0);
        }
        if (flRoad.pathList.Count == 0) {
            return;
        }
        // 设置汽车声音变化
        if (!isTruck && !inTheTruck) {
            // Only the player car itself changes engine sound.
            SetCarAudio();
        }

        // 渐渐的改变镜头参数
        SetCamPos();
    }
    // 检查是否穿过墙壁
    public void CheckPassWall() {
        // Crash limits sit past the correction limits: 7 against 6 on wide roads and 3.5 against 3
        // on NARROW. DIVIDE roads never crash. This runs on every frame the offset stays beyond
        // the limit.
        if (curRoad.roadType != ROADTYPE.DIVIDE && curRoad.roadType != ROADTYPE.NARROW) {
            if (Mathf.Abs(flRoad.transform.InverseTransformPoint(transform.position).x) > 7) {
                if (!isTruck) {
                    speed = 0;
                    upRoad.newExploresion.Play();
                    upRoad.CrashSelf();
                } else {
                    // A truck does not crash; it sets upRoad.lvCar.tempTime to SUPERTIME.
                    upRoad.lvCar.tempTime = upRoad.lvCar.SUPERTIME;
                }
            }
        } else {
            // 窄街
            if (curRoad.roadType == ROADTYPE.NARROW) {
                if (Mathf.Abs(flRoad.transform.InverseTransformPoint(transform.position).x) > 3.5) {
                    if (!isTruck) {
                        speed = 0;
                        upRoad.newExploresion.Play();
                        upRoad.CrashSelf();
                    } else {
                        upRoad.lvCar.tempTime = upRoad.lvCar.SUPERTIME;
                    }
                }
            }
        }
    }

    // 设置相机镜头变化速度
    public void SetCamPos() {
        // Camera look-ahead z moves to 4 when accelerating, 5.5 when braking and 5 when coasting.
        // With maxAccelerate 6 at 60 fps, braking closes 10% of the gap each frame.
        if (!isTruck) {
            if (vState == VERTICALSTATE.ACCELERATE) {
                carCamLook.transform.localPosition = Vector3.Lerp(carCamLook.transform.localPosition, new Vector3(carCamLook.transform.localPosition.x, carCamLook.transform.localPosition.y, 4), Time.deltaTime * maxAccelerate / 2);
            } else {
                if (vState == VERTICALSTATE.BARKING) {
                    carCamLook.transform.localPosition = Vector3.Lerp(carCamLook.transform.localPosition, new Vector3(carCamLook.transform.localPosition.x, carCamLook.transform.localPosition.y, 5.5f), Time.deltaTime * maxAccelerate);
                } else {
                    carCamLook.transform.localPosition = Vector3.Lerp(carCamLook.transform.localPosition, new Vector3(carCamLook.transform.localPosition.x, carCamLook.transform.localPosition.y, 5), Time.deltaTime * maxAccelerate / 3);
                }
            }
            // The road look point copies only z and sits at local x 0, y 0.
            roadCamLook.transform.localPosition = new Vector3(0, 0, carCamLook.transform.localPosition.z);
        }
    }

    // 轮胎转动
    public void RotateWheel() {
        // 四个轮胎开始转动
        wheel[0].transform.Rotate(Vector3.right * 720 * Time.deltaTime, Space.Self);
        // Needs at least four wheels. The last two turn the other way at 720°/s, which suits
        // wheels whose local axes are mirrored.
        wheel[1].transform.Rotate(Vector3.right * 720 * Time.deltaTime, Space.Self);
        wheel[2].transform.Rotate(Vector3.right * -720 * Time.deltaTime, Space.Self);
        wheel[3].transform.Rotate(Vector3.right * -720 * Time.deltaTime, Space.Self);
    }

    // 小车移动
    public void MoveCar() {
        // Example: speed 20, curSpeedPercent 1 and a 0.02 s frame move the car 0.4 units along its
        // forward axis.
        curSpeedPercent = Mathf.Lerp(curSpeedPercent, speedTarPercent, Time.deltaTime);
        transform.position = transform.position + speed * Time.deltaTime * transform.forward * curSpeedPercent;
        LevelController.sumDistance += speed * Time.deltaTime;
        // 超车加分 ，这里的速度是m/s ,给出的速度是120 km/ h , 100km/h  = 27.78m/s 
        if (speed >= 33.333f) {
            // above100SumDis adds seconds, not distance. Example single-way at speed 40 over a
            // 0.02 s frame: score rises by 2·40·0.02 = 1.6. From 16.666 (60 km/h) up to 33.333 the
            // rate halves, below that nothing is scored, and TWO_WAY doubles each tier.
            LevelController.above100SumDis += Time.deltaTime;

            if (GlobalInf.game_Mode == GAMEMODE.TWO_WAY) {
                LevelController.score += 4 * speed * Time.deltaTime;
            } else {
                LevelController.score += 2 * speed * Time.deltaTime;
            }
        } else {
            if (speed >= 16.666f) {
                if (GlobalInf.game_Mode == GAMEMODE.TWO_WAY) {
                    LevelController.score += 2 * speed * Time.deltaTime;
                } else {
                    LevelController.score += 1 * speed * Time.deltaTime;
                }
            }
        }
        // 检测改变难度
        if (LevelController.levelN < 7 && LevelController.sumDistance > LevelController.levelDistance[LevelController.levelN]) {
            // The level goes up at most one step per frame and stops at 7, so levelDistance needs
            // at least seven entries; levelNum follows only up to 4.
            ++LevelController.levelN;
            if (LevelController.levelN < 5) {
                LevelController.levelNum = LevelController.levelN;
            }
        }
    }

    // 手机重力感应旋转小车
    // 参考手机的fetch落下分析
    public void AndroidRotateCar() {
        // Tilt is the negated sideways acceleration; rotateCurve weights it before it enters the
        // smoothing queue.
        float tilt, val;
        tilt = -Input.acceleration.x;
        // 在路段切换的时候，会有抖动
        // 8字交叉路口的时候，会有一点转变的问题
        if (adjCar) {
            // At a limit, tilt toward the same side does not steer. On LEFT, RIGHT or DIVIDE roads
            // the car eases to the road heading and leaves; elsewhere a 0 is fed. Tilt the other
            // way is fed as normal.
            if (leftLimit) {
                if (tilt > 0) {
                    if (curRoad.roadType == ROADTYPE.LEFT ||
                       curRoad.roadType == ROADTYPE.RIGHT ||
                       curRoad.roadType == ROADTYPE.DIVIDE) {
                        // 参考路面类型
                        transform.rotation = Quaternion.Lerp(transform.rotation, flRoad.transform.rotation, Time.deltaTime * 5);
                        return;
                    } else {
                        floatQueue.update(0, Time.deltaTime);
                    }
                } else {
                    floatQueue.update(rotateCurve.Evaluate(tilt) * tilt, Time.deltaTime);
                }
            } else {
                if (rightLimit) {
                    if (tilt < 0) {
                        if (curRoad.roadType == ROADTYPE.LEFT ||
                           curRoad.roadType == ROADTYPE.RIGHT ||
                           curRoad.roadType == ROADTYPE.DIVIDE) {
                            // 参考路面类型
                            transform.rotation = Quaternion.Lerp(transform.rotation, flRoad.transform.rotation, Time.deltaTime * 5);
                            return;
                        } else {
                            floatQueue.update(0, Time.deltaTime);
                        }
                    } else {
                        floatQueue.update(rotateCurve.Evaluate(tilt) * tilt, Time.deltaTime);
                    }
                }
            }
            // 矫正车辆的方向
            //8字交叉路口车辆转变有点晃动
            if (curRoad.roadType == ROADTYPE.FOUR_TWO) {
                // On FOUR_TWO roads the FOUR_TWO check runs after the limit branch, so one frame
                // can feed the queue twice. Tilt toward the side the car already lies on, compared
                // in world x, feeds 0.
                if ((tilt < 0 && transform.position.x > flRoad.transform.position.x || tilt > 0 && transform.position.x < flRoad.transform.position.x)) {
                    floatQueue.update(0, Time.deltaTime);
                } else {
                    floatQueue.update(rotateCurve.Evaluate(tilt) * tilt, Time.deltaTime);
                }
            }
        } else {
            // 限制左右移动的范围

            // 往右偏移
            if (tilt > 0 && transform.eulerAngles.y < 360 - 35 && transform.eulerAngles.y > 360 - 60) {
                // Heading clamp: a yaw of 310 (−50°) ignores more positive tilt, and 45° ignores
                // more negative tilt. The method returns before rotating, so the smoothing queue
                // and skid flags keep their old values.
                return;
            } else {
                // 往左偏移
                if (tilt < 0 && transform.eulerAngles.y > 35 && transform.eulerAngles.y < 60) {
                    return;
                } else {
                    if (curRoad.roadType == ROADTYPE.FOUR_TWO) {
                        if (tilt < 0 && transform.position.x > flRoad.transform.position.x || tilt > 0 && transform.position.x < flRoad.transform.position.x) {
                            floatQueue.update(0, Time.deltaTime);
                        } else {
                            floatQueue.update(rotateCurve.Evaluate(tilt) * tilt, Time.deltaTime);
                        }
                    } else {
                        floatQueue.update(rotateCurve.Evaluate(tilt) * tilt, Time.deltaTime);
                    }
                }
            }
        }
        // 获取
        val = floatQueue.smoothValue * (rotateSensitive / 2);
        if (curRoad.roadType != ROADTYPE.LEFT &&
           curRoad.roadType != ROADTYPE.RIGHT &&
           curRoad.roadType != ROADTYPE.DIVIDE) {
            transform.rotation = Quaternion.Euler(
                transform.eulerAngles.x,
                val * (-1) * 30,
                transform.eulerAngles.z
            );
        } else {
            // On LEFT, RIGHT and DIVIDE roads the tilt turns the car step by step instead, at
            // 60·tilt·rotateSensitive degrees per second.
            transform.Rotate(Vector3.up, -40 * tilt * Time.deltaTime * rotateSensitive * 1.5f);
        }
        // 设置打滑
        if (val > 0.4f) {
            // A held tilt over ±0.4 keeps its request set every frame. Each time SetLMask or
            // SetRMask clears it after 0.8 s, a new mark starts on the next frame.
            rMaskSet = true;
        } else {
            rMaskSet = false;
        }
        if (val < -0.4f) {
            lMaskSet = true;
        } else {
            lMaskSet = false;
        }
    }

    // 车的左右旋转
    public void RotateCar(HORIZONTALSTATE newState) {
        // 路段切换，矫正方向
        if (adjCar) {
            // Before applying the turn, adjCar pulls the heading 5·deltaTime of the way toward the
            // road rotation each frame. It uses flRoad on DIVIDE, LEFT and RIGHT roads and curRoad
            // on the rest.
            if (curRoad.roadType == ROADTYPE.DIVIDE ||
               curRoad.roadType == ROADTYPE.LEFT ||
               curRoad.roadType == ROADTYPE.RIGHT) {
                transform.rotation = Quaternion.Lerp(transform.rotation, flRoad.transform.rotation, Time.deltaTime * 5);
            } else {
                transform.rotation = Quaternion.Lerp(transform.rotation, curRoad.transform.rotation, Time.deltaTime * 5);
            }
        }
        // 左转
        if (newState == HORIZONTALSTATE.LEFT) {
            // Turning left clears rightLimit, and the reverse holds below.
            rightLimit = false;
            if (leftLimit == false) {
                // Left turns stop while yaw+1 lies strictly between 320 and 330; right turns stop
                // between 30 and 60.
                if ((transform.eulerAngles.y + 1 + 360) % 360 < 330 && (transform.eulerAngles.y + 1 + 360) % 360 > 320) {
                    return;
                }
                if (curRoad == null) {
                    return;
                }
                // The base rate is 10°/s times rotateSensitive, and 1.5 times that on LEFT or
                // DIVIDE roads but not on RIGHT ones.
                if (curRoad.roadType == ROADTYPE.LEFT || curRoad.roadType == ROADTYPE.DIVIDE) {
                    transform.Rotate(Vector3.up, -10 * Time.deltaTime * rotateSensitive * 1.5f);
                } else {
                    transform.Rotate(Vector3.up, -10 * Time.deltaTime * rotateSensitive);
                }
            }
        } // 右转
        else {
            if (newState == HORIZONTALSTATE.RIGHT) {
                leftLimit = false;
                if (rightLimit == false) {
                    if ((transform.eulerAngles.y + 360) % 360 > 30 && (transform.eulerAngles.y + 360) % 360 < 60) {
                        return;
                    }
                    if (curRoad == null) {
                        return;
                    }
                    if (curRoad.roadType == ROADTYPE.LEFT || curRoad.roadType == ROADTYPE.DIVIDE) {
                        transform.Rotate(Vector3.up, 10 * Time.deltaTime * rotateSensitive * 1.5f);
                    } else {
                        transform.Rotate(Vector3.up, 10 * Time.deltaTime * rotateSensitive);
                    }
                }
            } else {
                // With FORWARD, the car eases back to curRoad's heading except on DIVIDE, LEFT and
                // RIGHT roads, where it keeps its heading.
                if (curRoad == null) {
                    return;
                }
                if (curRoad.roadType != ROADTYPE.DIVIDE) {
                    if (curRoad.roadType != ROADTYPE.LEFT && curRoad.roadType != ROADTYPE.RIGHT) {
                        transform.rotation = Quaternion.Lerp(transform.rotation, curRoad.transform.rotation, Time.deltaTime * 5);
                    }
                }
            }
        }

    }
    // 坦克减速的特效设置
    public void DelayShakeCar() {
        // Plays the "switchAcc" clip on bodyani.
        bodyani.animation.Play("switchAcc");
    }

    // 坦克加速
    public void AccelerateCar() {
        // Example: if curve gives 0.6 at speed/maxSpeed 0.5, with maxAccelerate 10 and a 0.02 s
        // frame, speed rises by 0.12. There is no clamp, so only the curve's values bound top
        // speed.
        if (redLight != null) {
            redLight.enabled = false;
        }
        if (rotateSelf != null) {
            rotateSelf.AccRotate();
        }
        speed += curve.Evaluate(speed / maxSpeed) * maxAccelerate * Time.deltaTime;
    }

    // 刹车状态
    public void BarkingCar() {
        // Brake light on, and wheel rotation set through rotateSelf.
        shakeCarFlag = true;
        if (redLight != null) {
            redLight.enabled = true;
        }
        if (rotateSelf != null) {
            rotateSelf.BarkingRotate();
        }

        // 轮胎痕迹
        if (speed > 0) {
            // A flag that is clear pins the start point only once per braking spell; NormalState
            // sets the flags again.
            if (RMask != null && RMaskFlag) {
                RMaskFlag = false;
                RMask.SetPosition(0, RDust.transform.position);
            }
            if (LMask != null && LMaskFlag) {
                LMaskFlag = false;
                LMask.SetPosition(0, LDust.transform.position);
            }
        }
        // The end point is moved each frame to one frame's travel ahead of the dust point, so the
        // line stretches while braking.
        if (!RMaskFlag) {
            RMask.SetPosition(1, RDust.transform.position + transform.forward * speed * Time.deltaTime);
        }
        if (!LMaskFlag) {
            LMask.SetPosition(1, LDust.transform.position + transform.forward * speed * Time.deltaTime);
        }
        // Braking takes 5·bakingrate per second and stops at about 8.45. Example: bakingrate 4
        // cuts 30 down to about 8.45 in roughly 1.08 s.
        if (speed >= 8.45f) {
            speed -= 5 * bakingrate * Time.deltaTime;
        }

    }

    // 用作记录打滑痕迹
    public void SetLMask() {
        // A set rotateLMaskFlag starts a new turn skid on the ground at height 0.1 and plays the
        // brake sound. The mark then stretches until countMaskLength passes 0.8 s. That timer is
        // shared with SetRMask, so starting either side restarts it.
        if (LMask != null && rotateLMaskFlag) {
            rotateLMaskFlag = false;
            AudioController.playSound(AudioName.effect_BrakeCar);
            LMask.SetPosition(0, new Vector3(LDust.transform.position.x, 0.1f, LDust.transform.position.z));
            countMaskLength = 0;
        }
        if (!rotateLMaskFlag) {
            LMask.SetPosition(1, new Vector3(LDust.transform.position.x, 0.1f, LDust.transform.position.z) + transform.forward * speed * Time.deltaTime);
            countMaskLength += Time.deltaTime;
        }
        if (countMaskLength > 0.8f) {
            lMaskSet = false;
        }
    }
    /// <summary>
    /// Mirror of SetLMask for the right dust point and RMask.
    /// </summary>
    public void SetRMask() {
        if (RMask != null && rotateRMaskFlag) {
            rotateRMaskFlag = false;
            AudioController.playSound(AudioName.effect_BrakeCar);
            RMask.SetPosition(0, new Vector3(RDust.transform.position.x, 0.1f, RDust.transform.position.z));
            countMaskLength = 0;
        }
        if (!rotateRMaskFlag) {
            RMask.SetPosition(1, new Vector3(RDust.transform.position.x, 0.1f, RDust.transform.position.z) + transform.forward * speed * Time.deltaTime);
            countMaskLength += Time.deltaTime;
        }
        if (countMaskLength > 0.8f) {
            rMaskSet = false;
        }
    }

    // 正常的行驶状态
    public void NormalState() {
        // Coasting sets both brake flags so the next brake starts new marks.
        shakeCarFlag = true;
        // 轮胎痕迹
        RMaskFlag = true;
        LMaskFlag = true;


        if (redLight != null) {
            redLight.enabled = false;
        }
        if (rotateSelf != null) {
            rotateSelf.NormalRotate();
        }
        // Only the car slows while coasting, by 1 unit/s down to about 8.4; a truck keeps its
        // speed.
        if (speed > 8.4f) {
            if (!isTruck) {
                speed -= Time.deltaTime;
            }
        }
    }

    // 坦克状态更迭
    public void ChangeVState(VERTICALSTATE newState) {
        // Called from the keyboard handling; an unchanged state returns at once.
        if (vState == newState) {
            return;
        }
        vState = newState;
        switch (newState) {
            case VERTICALSTATE.ACCELERATE:
                break;

            case VERTICALSTATE.BARKING:
                break;

            case VERTICALSTATE.NORMAL:
                break;

        }
    }

    // 坦克水平，左右转弯的状态
    public void ChangeHState(HORIZONTALSTATE newState) {
        if (hState == newState) {
            return;
        }
        hState = newState;
        switch (newState) {
            case HORIZONTALSTATE.FORWARD:        // 直行
                break;

            case HORIZONTALSTATE.LEFT:            // 向左转
                break;

            case HORIZONTALSTATE.RIGHT:            // 向右转
                break;
        }
    }

    /// <summary>
    /// Full restart: clears the crash flag, turns the hierarchy back on and detaches from any
    /// parent.
    /// </summary>
    public void ResetCar() {
        GlobalInf.isCrash = false;
        gameObject.SetActiveRecursively(true);
        enabled = true;
        transform.parent = null;
        // Example: speedVal 80 gives maxSpeed 86.80555·0.8 ≈ 69.44.
        maxSpeed = 86.80555f * (GlobalInf.speedVal / 100f);
        if (GlobalInf.game_Mode == GAMEMODE.ONE_WAY) {
            transform.position = Vector3.zero;
        } else {
            transform.position = new Vector3(1.6f, 0, 0);
        }
        // Single-way starts at the origin and other modes at x 1.6; both face +z.
        transform.forward = new Vector3(0, 0, 1);

        // Zeroes all run totals, so score and distance begin again.
        LevelController.sumDistance = 0;
        LevelController.above100SumDis = 0;
        LevelController.overTake = 0;
        LevelController.score = 0;
        LevelController.dollorPurse = 0;
        LevelController.crashNum = 0;
        upRoad.fire.SetActiveRecursively(false);
        upRoad.Exploresion.SetActiveRecursively(false);
        upRoad.Exploresion.transform.localPosition = Vector3.zero;
        upRoad.leftSparks.emit = false;
        upRoad.rightSparks.emit = false;
        upRoad.allSparks.emit = false;
        upRoad.leftSparks.ClearParticles();
        upRoad.rightSparks.ClearParticles();
        upRoad.allSparks.ClearParticles();
        // Rotation and Y position of the car body are frozen and gravity is off, undoing what the
        // crash changed.
        upRoad.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
        upRoad.transform.localPosition = new Vector3(0, 0, 0);
        upRoad.transform.localRotation = Quaternion.identity;
        upRoad.rigidbody.velocity = Vector3.zero;
        upRoad.rigidbody.useGravity = false;
        upRoad.newExploresion.Clear();
        hState = HORIZONTALSTATE.FORWARD;
        vState = VERTICALSTATE.NORMAL;
        upRoad.enabled = true;
        upRoad.collider.enabled = true;
        upRoad.carBodyRender.material.color = upRoad.mainColor;
        upRoad.carBodyRender.material.SetColor("_ReflectColor", upRoad.refectColor);
        // Collapses both skid lines to the origin so no old marks stay visible.
        LMask.SetPosition(0, Vector3.zero);
        LMask.SetPosition(1, Vector3.zero);
        RMask.SetPosition(0, Vector3.zero);
        RMask.SetPosition(1, Vector3.zero);

        // Clears tilt smoothing and edge flags, and sets speed back to the 8.4 coasting floor.
        floatQueue.reset();

        preRoad = null;
        leftLimit = false;
        rightLimit = false;
        adjCar = false;
        speed = 8.4f;
        AudioController.playSound(AudioName.effect_NormalDrive2);
    }

    // 重新开始游戏，立即复活
    public void ResetCarNow() {
        // Respawns where the player is, without clearing score, distance, vState or maxSpeed.
        GlobalInf.isCrash = false;
        enabled = true;
        // 卡车清零
        if (upRoad.crashAICar != null) {
            // Any AI car recorded in the crash recycles itself.
            upRoad.crashAICar.carRoot.aiCar.RecycleSelf();
        }
        if (GlobalInf.game_Mode == GAMEMODE.ONE_WAY) {
            transform.position = Vector3.zero;
        } else {
            transform.position = new Vector3(1.6f, 0, 0);
        }
        speed = 8.4f;
        // The car takes the followed road's position and heading.
        transform.position = flRoad.transform.position;
        transform.forward = flRoad.transform.forward;
        // Outside single-way the lane offset is added along the road's own right axis.
        if (GlobalInf.game_Mode != GAMEMODE.ONE_WAY) {
            transform.position += transform.right * 1.6f;
        }
        upRoad.fire.SetActiveRecursively(false);
        upRoad.Exploresion.SetActiveRecursively(false);
        upRoad.leftSparks.emit = false;
        upRoad.rightSparks.emit = false;
        upRoad.allSparks.emit = false;
        upRoad.leftSparks.ClearParticles();
        upRoad.rightSparks.ClearParticles();
        upRoad.allSparks.ClearParticles();
        upRoad.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
        upRoad.carBodyRender.material.color = upRoad.mainColor;
        upRoad.carBodyRender.material.SetColor("_ReflectColor", upRoad.refectColor);
        upRoad.transform.localPosition = Vector3.zero;
        upRoad.transform.localRotation = Quaternion.identity;
        // Plays flash clips on body, shadow and wheels after respawn.
        upRoad.carBody.animation.Play("flashSelf");
        upRoad.carShadow.animation.Play("flashSelfShadow");
        upRoad.wheels.animation.Play("wheelFlashSelf");
        upRoad.rigidbody.velocity = Vector3.zero;
        upRoad.rigidbody.useGravity = false;
        upRoad.newExploresion.Clear();
        hState = HORIZONTALSTATE.FORWARD;

        LMask.SetPosition(0, Vector3.zero);
        LMask.SetPosition(1, Vector3.zero);
        RMask.SetPosition(0, Vector3.zero);
        RMask.SetPosition(1, Vector3.zero);

        floatQueue.reset();

        preRoad = null;
        leftLimit = false;
        rightLimit = false;
        adjCar = false;

        AudioController.playSound(AudioName.effect_NormalDrive2);
    }
}
