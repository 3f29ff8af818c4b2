public class ManHinh {
}
