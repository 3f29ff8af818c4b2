public enum TypeEmitBrownSkull {
	OneTime
}
