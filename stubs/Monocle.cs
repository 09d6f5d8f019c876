// Stand-in for the engine's scene graph (Monocle): only what the module calls.
using Microsoft.Xna.Framework;

namespace Monocle;

public class TrackedAttribute : Attribute { }

public class Component {
    public bool Active;
    public Entity Entity;
    public Scene Scene => Entity?.Scene;

    public Component(bool active, bool visible) => Active = active;

    public virtual void Added(Entity entity) => Entity = entity;

    public virtual void Update() { }

    public void RemoveSelf() => Entity?.Remove(this);
}

public class Entity {
    public Scene Scene;
    public List<Component> Components = [];

    public Entity(Vector2 position) { }

    // Entity is set first, so a component may remove itself in Added.
    public void Add(Component component) {
        Components.Add(component);
        component.Entity = this;
        component.Added(this);
    }

    public void Remove(Component component) {
        Components.Remove(component);
        component.Entity = null;
    }

    public virtual void Added(Scene scene) => Scene = scene;

    public virtual void Awake(Scene scene) { }

    public virtual void Update() {
        foreach (var component in Components.ToArray()) if (component.Active) component.Update();
    }
}

public class Scene {
    public List<Entity> Entities = [];
    public Tracker Tracker;

    public Scene() => Tracker = new(Entities);

    // What an entity adds in Added comes before it.
    public void Add(Entity entity) {
        entity.Added(this);
        Entities.Add(entity);
        entity.Awake(this);
    }

    public void Remove(Entity entity) {
        if (Entities.Remove(entity)) entity.Scene = null;
    }

    // One frame, over a copy since an update may add entities.
    public void Update() {
        foreach (var entity in Entities.ToArray()) entity.Update();
    }
}

public class Tracker(List<Entity> entities) {
    public T GetEntity<T>() where T : Entity => entities.OfType<T>().FirstOrDefault();
}
