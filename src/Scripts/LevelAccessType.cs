/// <summary>
/// Level progress states: close 0, open 1, done 2.
/// </summary>
public enum LevelAccessType {
	close = 0,
	open,
	done
}
