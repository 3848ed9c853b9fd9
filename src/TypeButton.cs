public enum TypeButton { bg_Pikachu, bg_FeatureGamePlay, bg_Start, sound, bg_FeatureStatGame }

public enum TypeOnOffSound { SoundSingle, AllSound }

public enum ScreenPosition { UpperLeft, UpperMiddle, UpperRight, Left, Middle, Right, LowerLeft, LowerMiddle, LowerRight }
