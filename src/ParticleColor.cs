using UnityEngine;

public class ParticleColor : MonoBehaviour {
  [SerializeField]
  private Gradient particleColor;
  [SerializeField]
  private Gradient particleStormColor;
  [SerializeField]
  private bool blendingColor;
  private float elapsedTime = 0.0f;
  private GameTimeManager gameTimeManager;

  private float restartCourutine = 1;
  /// <summary>
  /// If there is no LevelManager, gameTimeManager stays unset and Update returns early.
  /// </summary>
  void OnEnable() {
    if (LevelManager.Instance == null) return;
    gameTimeManager = LevelManager.Instance.gameTimeManager;
    elapsedTime = 0.0f;
  }

  // Update is called once per frame
  private void Update() {
    if (LevelManager.Instance == null) return;
    elapsedTime += Time.deltaTime;
    // elapsedTime is never reset here, so after the first second UpdateColor runs every frame.
    if (elapsedTime >= restartCourutine) {
      UpdateColor();
    }
  }

  private void UpdateColor() {
    float hour = gameTimeManager.GetHourOfDay();
    float distance = LevelManager.Instance.GetDistanceFromStorm();
    // Without blending, storm distance is read but only the clear gradient is used.
    if (!blendingColor) {
      Color cloudColor =
          particleColor.Evaluate(gameTimeManager.GetHourOfDay() / 24.0f);
      ParticleSystemRenderer pr =
          this.transform.GetComponent<ParticleSystemRenderer>();
      pr.material.SetColor("_EmisColor", cloudColor);

      // Each child must have a ParticleSystemRenderer, or GetComponent returns null and SetColor
      // throws.
      if (this.transform.childCount > 0) {
        for (int i = 0; i < this.transform.childCount; i++) {
          ParticleSystemRenderer prc = this.transform.GetChild(i)
                                           .GetComponent<
                                      ParticleSystemRenderer>();
          prc.material.SetColor("_EmisColor", cloudColor);
        }
      }
    } else {
      // The distance weight works as in DayTimeLightProperties: 1 gives the clear colour and 0 the
      // storm colour.
      Color cloudColor = particleColor.Evaluate(hour / 24.0f) * distance +
                         particleStormColor.Evaluate(hour / 24.0f) *
                             (1.0f - distance);
      ParticleSystemRenderer pr =
          this.transform.GetComponent<ParticleSystemRenderer>();
      pr.material.SetColor("_EmisColor", cloudColor);
      if (this.transform.childCount > 0) {
        for (int i = 0; i < this.transform.childCount; i++) {
          ParticleSystemRenderer prc = this.transform.GetChild(i)
                                           .GetComponent<
                                      ParticleSystemRenderer>();
          prc.material.SetColor("_EmisColor", cloudColor);
        }
      }
    }
  }
}
