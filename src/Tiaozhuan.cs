/*
 * Hands a JSON string to the shared Data singleton, sets its isNav flag and loads the scene at
 * build index 1; pressing L does the same with a fixed sample payload.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class Tiaozhuan : MonoBehaviour
{
    public void StartToExhibits(string jsonInfo)
    {
        Data.Instance.data = jsonInfo;
        Data.Instance.isNav = true;
        SceneManager.LoadScene(1);
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.L))
        {
            StartToExhibits("{\"exhibition_id\":2,\"floor\":2,\"icon_selected\":\"https://www.venue-guide.example/uploadfiles/resource/20190723/201907231504234990.png\",\"m_x\":\"4337\",\"m_y\":\"-888\",\"m_z\":\"-240\"}");

        }
    }
}
