public enum ControlType { TILT, WASD }

// TOTAL closes each list and also serves as the "none" value.
public enum HeroType { WARRIOR_1, TOTAL }

public enum EnemyType { ENEMY_1, TOTAL }

public enum EnemyMoveType { TOTAL }

public enum SpawnControllerType { PLAYER, ENEMY }

public enum SpawnFormationType { SINGLE, CIRCLE, LINE }

public enum SkillType { SKILL_1, SKILL_2, SKILL_3, SKILL_4, SKILL_5 }

public enum ParticleType { PARTICLE_1, PARTICLE_2, PARTICLE_3, PARTICLE_4, PARTICLE_5 }

public enum PickupType { PICKUP_1, PICKUP_2, PICKUP_3 }
