/// <summary>
/// Three scene identifiers: MainScene 0, Harbor 1 and Game 2.
/// </summary>
public enum SceneNames { MainScene, Harbor, Game}
