using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FogColor : MonoBehaviour {
  private DayTimeLightProperties dayTimeLightProperties;

  private float restartCourutine = 1;
  // Start is called before the first frame update
  void Start() {
    dayTimeLightProperties =
        LevelManager.Instance.weatherManager.GetDirectionalLight()
            .GetComponent<DayTimeLightProperties>();
    StartCoroutine(UpdateColor());
  }

  IEnumerator UpdateColor() {
    while (true) {
      //This codes will be executed once every x seconds
      Color fogColor = dayTimeLightProperties.GetFogColor(
          LevelManager.Instance.gameTimeManager.GetHourOfDay(), 1f);
      ParticleSystemRenderer pr =
          this.transform.GetComponent<ParticleSystemRenderer>();
      pr.material.SetColor("_EmisColor", fogColor);
      yield return new WaitForSeconds(restartCourutine);
    }
  }
}
