/*
 * Once every restartCourutine seconds (1 by default), sets this particle renderer's _EmisColor to
 * the clear-sky clouds colour for the current game hour. That colour comes from the
 * DayTimeLightProperties on the weather manager's directional light.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudsBedColor : MonoBehaviour {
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
      Color cloudColor = dayTimeLightProperties.GetClearSkyCloudsColor(
          LevelManager.Instance.gameTimeManager.GetHourOfDay());

      ParticleSystemRenderer pr =
          this.transform.GetComponent<ParticleSystemRenderer>();
      // Reading material gives this renderer its own material instance, so renderers that share
      // the asset keep their colour.
      pr.material.SetColor("_EmisColor", cloudColor);
      yield return new WaitForSeconds(restartCourutine);
    }
  }
}
