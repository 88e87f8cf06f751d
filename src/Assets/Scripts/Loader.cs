/*
 * Loads the scene named by Globe.nextSceneName in the background while a slider eases toward the
 * load progress. The scene is allowed to activate only once the slider reaches full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class Globe {
    /// <summary>
    /// Static, so another scene can set the target before this one loads.
    /// </summary>
    public static string nextSceneName = "Main";
}
public class Loader : MonoBehaviour {
    public Slider loadingSlider;
    private float loadingSpeed = 1;
    private float targetValue;
    AsyncOperation operation;
    // Use this for initialization
    void Start() {
        //加载条置于 0；
        loadingSlider.value = 0;
        Debug.Log("Start");
        //开启异步线程
        StartCoroutine(AsyncLoading());
    }
    /// <summary>
    /// operation is assigned before the first yield, and StartCoroutine runs up to that yield
    /// inside Start, so it is already set when Update first reads it.
    /// </summary>
    IEnumerator AsyncLoading() {
        //异步加载场景
        operation = SceneManager.LoadSceneAsync(Globe.nextSceneName);
        //阻止当加载完成自动切换
        operation.allowSceneActivation = false;
        yield return operation;
    }
    //进度条
    void Update() {
        //目标值等于从场景异步加载中获取的进度
        targetValue = operation.progress;
        //如果目标值（真实的进度值）听过0.9f的话，直接赋值为1也就是100%
        if (operation.progress >= 0.9f) {
            //进度值最大为1为100%
            targetValue = 1;
        }

        //如果目标之不等于滑动条的值的话，使用插值（插值最大为1）插值算法：从value的值 到目标浒的值进行插值运算，插值速度为loadingSpeed*Time.deltaTime
        if (targetValue != loadingSlider.value) {
            //插值运算
            loadingSlider.value = Mathf.Lerp(loadingSlider.value, targetValue, Time.deltaTime * loadingSpeed);

            //当进度条的差值小于0.01的时候直接把值赋值为目标浒啊的值
            if (Mathf.Abs(loadingSlider.value - targetValue) < 0.01f) {
                // For example, with a 0.02s frame the slider moves from 0.5 toward 1 and lands on
                // 0.51; once it is within 0.01 of the target it snaps there.
                loadingSlider.value = targetValue;
            }
        }
        //只有当进度值的百分比==100的时候才会完整
        if ((int)(loadingSlider.value * 100) == 100) {
            // Progress stalls at 0.9 while activation is held, which is why 0.9 is mapped to 1;
            // activation is released only when the slider shows 100.
            Debug.Log("100");
            //允许切换到新的场景
            operation.allowSceneActivation = true;
        }
    }

}
