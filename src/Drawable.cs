/*
 * Lifecycle contract for objects that are updated each frame, located, rhythm-driven and
 * destroyed.
 */
using UnityEngine;

public interface Drawable {
    void init();
    void update(float dt, bool tick);
    void updateToRythm(int frequency);
    bool isDead();
    Vector3 getLoc();
    void destroy();
}
