/// <summary>
/// Contract that exposes allowed angles and accepts an angle to move toward.
/// </summary>
public interface Mover {
    float[] getViableAngles();
    void moveTo(float angle);
}
