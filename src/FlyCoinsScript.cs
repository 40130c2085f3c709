/*
 * Spawns a stream of coin objects that each fly from an origin marker to a target marker and then
 * destroy themselves. setupFlyCoin copies the x and y of two given transforms onto those markers,
 * and each marker keeps its own z. startCoroutineCoins then spawns one coin every 0.2 s. Each coin
 * tweens over 2 s to the target position sampled when it spawns.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class FlyCoinsScript : MonoBehaviour {

    public static FlyCoinsScript instance;

    public GameObject origin;
    public GameObject target;
    public GameObject coinPrefab;

    void Awake() {
        instance = this;
    }

    public void startCoroutineCoins(int coinAmount) {
        StartCoroutine(spawnCoins(coinAmount));
    }

    public void setupFlyCoin(Transform theOrigin, Transform theTarget) {
        Vector3 pos = origin.transform.position;
        pos.x = theOrigin.transform.position.x;
        pos.y = theOrigin.transform.position.y;
        origin.transform.position = pos;

        Vector3 pos2 = target.transform.position;
        pos2.x = theTarget.transform.position.x;
        pos2.y = theTarget.transform.position.y;
        target.transform.position = pos2;
    }

    IEnumerator spawnCoins(int coinAmount) {
        

        for(int i = 0; i < coinAmount; i++) {
            GameObject Go = Instantiate(coinPrefab, origin.transform.position, Quaternion.identity);
            
            Go.transform.DOMove(target.transform.position, 2f, false).SetEase(Ease.InCubic).OnComplete(() => {
                Destroy(Go);
            });
            
            // With 5 coins, the last one spawns 0.8 s after the first and lands about 2.8 s after
            // the start.
            yield return new WaitForSeconds(0.2f);
        }
    }

}
