using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class CameraFollow : NetworkBehaviour
{
    public GameObject Player;//相机跟随的指定对象(主角)
    Vector3 cameraPos;
    public float distanceY = 3.74f;//相机相对主角y轴最近距离
    public float distanceZ = 3.74f;//相机相对主角z轴最近距离
    
    // Use this for initialization
    void Start()
    {
        // Looked up once at start; a player tagged later is not found unless Player is assigned
        // from outside.
        Player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
    }
    void LateUpdate()//在每次渲染之后执行
    {
        if (this.Player == null)//如果角色不存在
        {
            return;
        }
        // Runs after Update so the player has already moved; with default offsets a player at
        // (0,0,10) puts the camera at (0,3.74,6.26).
        cameraPos = Player.transform.position;
        cameraPos.z -= distanceZ;
        cameraPos.y += distanceY;
        transform.position = cameraPos;
        //注视角色
        transform.LookAt(Player.transform.position);
    }
}
