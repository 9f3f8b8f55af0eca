/// <summary>
/// Plain enums shared across the game for characters, languages, moods, task modes, text casing,
/// task order states and task phases.
/// </summary>
public enum Character { RoosaRuuti, TopiTerasvilla }
public enum Language { fi, en }
public enum Mood { Normal, Excited, Disappointed }
public enum TaskMode { None, Move, Build, Dig, Repair, Scaling, Click}
public enum TextTransformType { Normal, Capitalize, Lowercase, Uppercase }
public enum TaskOrderState { roadTask, pitTask, pitBottomTask }
public enum TaskPhase { PreBlast, PostBlast, Explosion, Completed }
