/// <summary>
/// Single-method contract for registering a Drawable with an owning container.
/// </summary>
public interface DrawableInterface {
    void addDrawable(Drawable drawable);
}
