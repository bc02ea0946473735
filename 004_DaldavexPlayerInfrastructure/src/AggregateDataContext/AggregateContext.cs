/*
 * Adapts a LiteDB database to the unit-of-work contract. Domain events are queued by
 * AddDomainEvents and published through the mediator by SaveEntitiesAsync, before the transaction
 * is committed. BeginTransaction opens the transaction that SaveChanges commits or Rollback
 * discards. AddEntitySettings sets up the process-wide BsonMapper, so it should run before any
 * aggregate is read or written.
 */
using Daldavex.Player.Common.Extensions;
using Daldavex.Player.Domain.AggregateModels.ProofOfDisplayEvidences;
using Daldavex.Player.Domain.AggregateModels.Tasks;
using Daldavex.Player.Domain.SeedWork;
using Daldavex.Player.Infrastructure.Extensions;
using LiteDB;
using Mediator;

namespace Daldavex.Player.Infrastructure.AggregateDataContext
{
    public sealed class AggregateContext : IUnitOfWork
    {
        private readonly IMediator _mediator;
        /// <summary>
        /// Stays null until the first non-null AddDomainEvents call creates it.
        /// </summary>
        private List<INotification> _domainEvents;

        public AggregateContext(ILiteDatabase db, IMediator mediator)
        {
            _mediator = mediator;
            Db = db;
        }

        /// <summary>
        /// Internal, so only code in this assembly can reach the database directly.
        /// </summary>
        internal ILiteDatabase Db { get; }

        /// <summary>
        /// Begin transaction of current connection
        /// </summary>
        /// <returns></returns>
        public bool BeginTransaction()
        {
            return Db.BeginTrans();
        }

        /// <summary>
        /// Adding DomainEvent to queue until call SaveEntitiesAsync
        /// </summary>
        /// <param name="domainEvents"></param>
        public void AddDomainEvents(List<INotification> domainEvents)
        {
            // A null list is ignored and does not create the queue.
            if (domainEvents == null)
                return;

            _domainEvents ??= new List<INotification>();
            _domainEvents.AddRange(domainEvents);
        }

        /// <summary>
        /// Save changes
        /// </summary>
        public bool SaveChanges()
        {
            return Db.Commit();
        }

        /// <summary>
        /// Call base.SaveChanges and publish DomainEvents
        /// </summary>
        /// <param name="cancellationToken"></param>
        public async Task<bool> SaveEntitiesAsync(CancellationToken cancellationToken = default)
        {
            // Events are published before Commit, so if publishing throws, the commit is never
            // reached and the queue is not cleared.
            await _mediator.PublishManyAsync(_domainEvents, cancellationToken);
            // Clearing the queue keeps the same events from being published again on the next
            // save.
            _domainEvents?.Clear();

            return SaveChanges();
        }

        /// <summary>
        /// Rollback the current transaction
        /// </summary>
        public bool Rollback()
        {
            return Db.Rollback();
        }

        public static void AddEntitySettings()
        {
            // DownloadState is left out of stored documents, so it is not persisted.
            BsonMapper.Global.Entity<Domain.AggregateModels.Media.Multimedia>()
                .Ignore(m => m.DownloadState);

            // PlaylistId becomes the document id, with the auto-id flag set.
            BsonMapper.Global.Entity<Domain.AggregateModels.Playlists.Playlist>()
                .Id(playlist => playlist.PlaylistId, true);

            BsonMapper.Global.Entity<Domain.AggregateModels.AudioPlaylists.AudioPlaylist>()
                .Id(playlist => playlist.PlaylistId, true);

            // Params has no setter, so a scheduled task read back is built with its stored parameters.
            BsonMapper.Global.Entity<Domain.AggregateModels.ScheduledTasks.ScheduledTask>()
                .Ctor(document => new Domain.AggregateModels.ScheduledTasks.ScheduledTask(null!, default,
                    BsonMapper.Global.Deserialize<Dictionary<string, string>>(document["Params"])));

            RegisterTypes();
        }

        private static void RegisterTypes()
        {
            // Each of these three types is stored as its integer Id and rebuilt through From. For
            // example, a stored 2 becomes TaskStates.From(2).
            BsonMapper.Global.RegisterType<TaskOperations>(
                            taskOperation => taskOperation.Id,
                            value => TaskOperations.From(value.AsInt32)
                        );

            BsonMapper.Global.RegisterType<TaskStates>(
                            taskState => taskState.Id,
                            value => TaskStates.From(value.AsInt32)
                        );

            BsonMapper.Global.RegisterType<ProofOfDisplayTriggerType>(
                            triggerType => triggerType.Id,
                            value => ProofOfDisplayTriggerType.From(value.AsInt32)
                        );

            // DateTime values are written unchanged and converted with ToUniversalTime when read,
            // so dates read back are in UTC.
            BsonMapper.Global.RegisterType<DateTime>(
                            value => value,
                            bson => bson.AsDateTime.ToUniversalTime()
                        );
        }

    }
}
