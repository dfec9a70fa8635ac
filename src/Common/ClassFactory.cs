/*
 * Maps short type names to parameterless creation delegates so that components can be built from a
 * string at run time. Init fills a static dictionary with one delegate per name, each bound to the
 * Create method of a small nested class that returns a new instance. Create<TBaseType> looks the
 * name up, casts the stored delegate to the requested delegate type and invokes it. Init must run
 * before any Create call, because lookups index the dictionary directly and a missing name throws.
 */
using System.Collections.Generic;

namespace Common
{
    /// <summary>
    /// Класс-фабрика для генерирования классов, наследников класса TBaseType
    /// </summary>
    public static class ClassFactory
    {
        //Functions
        public delegate TBaseType CreateFunc<TBaseType>();

        /// <summary>
        /// Values are stored as object because the registered delegates come in two instantiations,
        /// CreateFunc&lt;BaseComponent&lt;string, BaseObject&gt;&gt; and
        /// CreateFunc&lt;RB.RabbitComponent&gt;, which share no delegate type; keys are names
        /// without a namespace, such as "CActive" for RB.CActive.
        /// </summary>
        private static readonly Dictionary<string, object> _factoryByName = new Dictionary<string, object>();

        /// <summary>
        /// Создает класс типа TBaseType с именем className.
        /// Имя должно совпадать с именем типа без пространства имен
        /// </summary>
        public static TBaseType Create<TBaseType>(string className) where TBaseType : class
        {
            // The indexer throws KeyNotFoundException for an unregistered name and
            // ArgumentNullException for a null one. The cast only succeeds when TBaseType is
            // exactly the type argument used at registration, because CreateFunc declares no
            // covariance. For example, Create<RB.RabbitComponent>("CBuffSlime") finds the delegate
            // added for "CBuffSlime" and casts it, while Create<BaseComponent<string,
            // BaseObject>>("CBuffSlime") gets null from the cast.
            CreateFunc<TBaseType> createFunc = _factoryByName[className] as CreateFunc<TBaseType>;

            // A type-argument mismatch is reported as a null result rather than an exception, so
            // callers must check the return value.
            if (createFunc == null)
            {
                return null;
            }

            // Each invocation runs a nested Create method, so every call returns a new object.
            return createFunc();
        }

        /// <summary>
        /// Rebuilds the whole name table and is required before the first Create call.
        /// </summary>
        public static void Init()
        {
            // Clearing first lets Init run more than once; otherwise the first Add of an already
            // present name would throw ArgumentException.
            _factoryByName.Clear();
            // Holds the collider registrations; the delegate's type argument fixes the TBaseType
            // that Create must be called with for these three names.
            CreateFunc<BaseComponent<string, BaseObject>> func;
            // Holds every RB registration, so those names are retrieved with
            // Create<RB.RabbitComponent>.
            CreateFunc<RB.RabbitComponent> rabbitFunc;
            
            // The method group converts to a new delegate instance, and the variable is then
            // reused for the next registration without affecting the one already stored.
            func = Common_CColliderBase.Create;
            _factoryByName.Add("CColliderBase", func);
            
            func = Common_CBoxCollider.Create;
            _factoryByName.Add("CBoxCollider", func);
            
            func = Common_CSphereCollider.Create;
            _factoryByName.Add("CSphereCollider", func);
            
            // From here to the end of Init, all registrations use rabbitFunc. Each key matches the
            // class name the nested method instantiates, so adding a component means adding a
            // nested class and a matching Add call here.
            rabbitFunc = RB_RabbitComponent.Create;
            _factoryByName.Add("RabbitComponent", rabbitFunc);
            
            rabbitFunc = RB_CActive.Create;
            _factoryByName.Add("CActive", rabbitFunc);
            
            rabbitFunc = RB_CEat.Create;
            _factoryByName.Add("CEat", rabbitFunc);
            
            rabbitFunc = RB_COnTrap.Create;
            _factoryByName.Add("COnTrap", rabbitFunc);
            
            rabbitFunc = RB_CSpeed.Create;
            _factoryByName.Add("CSpeed", rabbitFunc);
            
            rabbitFunc = RB_CBehaviourController.Create;
            _factoryByName.Add("CBehaviourController", rabbitFunc);
            
            rabbitFunc = RB_CPatrol.Create;
            _factoryByName.Add("CPatrol", rabbitFunc);
            
            rabbitFunc = RB_CReturn.Create;
            _factoryByName.Add("CReturn", rabbitFunc);
            
            rabbitFunc = RB_CRoaming.Create;
            _factoryByName.Add("CRoaming", rabbitFunc);
            
            rabbitFunc = RB_CRush.Create;
            _factoryByName.Add("CRush", rabbitFunc);
            
            rabbitFunc = RB_CTileRoaming.Create;
            _factoryByName.Add("CTileRoaming", rabbitFunc);
            
            rabbitFunc = RB_CTrace.Create;
            _factoryByName.Add("CTrace", rabbitFunc);
            
            rabbitFunc = RB_CBuff.Create;
            _factoryByName.Add("CBuff", rabbitFunc);
            
            rabbitFunc = RB_CBuffClover.Create;
            _factoryByName.Add("CBuffClover", rabbitFunc);
            
            rabbitFunc = RB_CBuffMegaphone.Create;
            _factoryByName.Add("CBuffMegaphone", rabbitFunc);
            
            rabbitFunc = RB_CBuffMushroom.Create;
            _factoryByName.Add("CBuffMushroom", rabbitFunc);
            
            rabbitFunc = RB_CBuffSlime.Create;
            _factoryByName.Add("CBuffSlime", rabbitFunc);
            
            rabbitFunc = RB_CBuffToadstool.Create;
            _factoryByName.Add("CBuffToadstool", rabbitFunc);
            
            rabbitFunc = RB_CBuffTrap.Create;
            _factoryByName.Add("CBuffTrap", rabbitFunc);
            
            rabbitFunc = RB_CCollision.Create;
            _factoryByName.Add("CCollision", rabbitFunc);
            
            rabbitFunc = RB_CPlayer.Create;
            _factoryByName.Add("CPlayer", rabbitFunc);
            
            rabbitFunc = RB_CMovement.Create;
            _factoryByName.Add("CMovement", rabbitFunc);
            
            rabbitFunc = RB_CPathfinder.Create;
            _factoryByName.Add("CPathfinder", rabbitFunc);
            
            rabbitFunc = RB_CTileMovement.Create;
            _factoryByName.Add("CTileMovement", rabbitFunc);
            
            rabbitFunc = RB_CTilePathfinder.Create;
            _factoryByName.Add("CTilePathfinder", rabbitFunc);
            
            rabbitFunc = RB_COnWater.Create;
            _factoryByName.Add("COnWater", rabbitFunc);
            
            rabbitFunc = RB_CSpeedOnTile.Create;
            // Every key in this method is distinct; adding a duplicate name would make Init throw
            // partway through and leave the table partly filled.
            _factoryByName.Add("CSpeedOnTile", rabbitFunc);
        }
        
        /// <summary>
        /// Each nested class wraps one constructor call in a static method whose signature matches
        /// the delegate type it is registered under in Init.
        /// </summary>
        public static class Common_CColliderBase
        {
            /// <summary>
            /// Declared to return the base component type so the method group matches
            /// CreateFunc&lt;BaseComponent&lt;string, BaseObject&gt;&gt; exactly.
            /// </summary>
            public static BaseComponent<string, BaseObject> Create() { return new CColliderBase(); }
        }
        
        public static class Common_CBoxCollider
        {
            public static BaseComponent<string, BaseObject> Create() { return new CBoxCollider(); }
        }
        
        public static class Common_CSphereCollider
        {
            public static BaseComponent<string, BaseObject> Create() { return new CSphereCollider(); }
        }
        
        /// <summary>
        /// Registered under "RabbitComponent" and builds the RB base type itself, not a subclass.
        /// </summary>
        public static class RB_RabbitComponent
        {
            public static RB.RabbitComponent Create() { return new RB.RabbitComponent(); }
        }
        
        public static class RB_CActive
        {
            /// <summary>
            /// Returns the instance typed as RB.RabbitComponent, so callers get only that static
            /// type and must cast to use CActive members.
            /// </summary>
            public static RB.RabbitComponent Create() { return new RB.CActive(); }
        }
        
        public static class RB_CEat
        {
            public static RB.RabbitComponent Create() { return new RB.CEat(); }
        }
        
        public static class RB_COnTrap
        {
            public static RB.RabbitComponent Create() { return new RB.COnTrap(); }
        }
        
        public static class RB_CSpeed
        {
            public static RB.RabbitComponent Create() { return new RB.CSpeed(); }
        }
        
        public static class RB_CBehaviourController
        {
            public static RB.RabbitComponent Create() { return new RB.CBehaviourController(); }
        }
        
        public static class RB_CPatrol
        {
            public static RB.RabbitComponent Create() { return new RB.CPatrol(); }
        }
        
        public static class RB_CReturn
        {
            public static RB.RabbitComponent Create() { return new RB.CReturn(); }
        }
        
        public static class RB_CRoaming
        {
            public static RB.RabbitComponent Create() { return new RB.CRoaming(); }
        }
        
        public static class RB_CRush
        {
            public static RB.RabbitComponent Create() { return new RB.CRush(); }
        }
        
        public static class RB_CTileRoaming
        {
            public static RB.RabbitComponent Create() { return new RB.CTileRoaming(); }
        }
        
        public static class RB_CTrace
        {
            public static RB.RabbitComponent Create() { return new RB.CTrace(); }
        }
        
        public static class RB_CBuff
        {
            /// <summary>
            /// Registered under "CBuff"; the CBuff-prefixed names that follow are separate entries
            /// and each builds its own type.
            /// </summary>
            public static RB.RabbitComponent Create() { return new RB.CBuff(); }
        }
        
        public static class RB_CBuffClover
        {
            public static RB.RabbitComponent Create() { return new RB.CBuffClover(); }
        }
        
        public static class RB_CBuffMegaphone
        {
            public static RB.RabbitComponent Create() { return new RB.CBuffMegaphone(); }
        }
        
        public static class RB_CBuffMushroom
        {
            public static RB.RabbitComponent Create() { return new RB.CBuffMushroom(); }
        }
        
        public static class RB_CBuffSlime
        {
            public static RB.RabbitComponent Create() { return new RB.CBuffSlime(); }
        }
        
        public static class RB_CBuffToadstool
        {
            public static RB.RabbitComponent Create() { return new RB.CBuffToadstool(); }
        }
        
        public static class RB_CBuffTrap
        {
            public static RB.RabbitComponent Create() { return new RB.CBuffTrap(); }
        }
        
        public static class RB_CCollision
        {
            public static RB.RabbitComponent Create() { return new RB.CCollision(); }
        }
        
        public static class RB_CPlayer
        {
            public static RB.RabbitComponent Create() { return new RB.CPlayer(); }
        }
        
        public static class RB_CMovement
        {
            public static RB.RabbitComponent Create() { return new RB.CMovement(); }
        }
        
        public static class RB_CPathfinder
        {
            public static RB.RabbitComponent Create() { return new RB.CPathfinder(); }
        }
        
        public static class RB_CTileMovement
        {
            public static RB.RabbitComponent Create() { return new RB.CTileMovement(); }
        }
        
        public static class RB_CTilePathfinder
        {
            public static RB.RabbitComponent Create() { return new RB.CTilePathfinder(); }
        }
        
        public static class RB_COnWater
        {
            public static RB.RabbitComponent Create() { return new RB.COnWater(); }
        }
        
        public static class RB_CSpeedOnTile
        {
            /// <summary>
            /// Last RB wrapper; its name "CSpeedOnTile" is the final entry Init adds.
            /// </summary>
            public static RB.RabbitComponent Create() { return new RB.CSpeedOnTile(); }
        }
    }
}
