namespace Talvono.Core.Cs.Licensing;

/// <summary>
/// Base record for anything stored in the Db
/// </summary>
public interface IStoredEntity
{
    /// <summary>
    /// Last date modified
    /// </summary>
    DateTime DateModifiedUtc { get; set; }

    /// <summary>
    ///  A description of what this data is about
    ///  - A longer short description or summary above or in addition to a Name.
    ///  - Add search Tags to be able to find stuffs later
    /// </summary>
    string Description { get; set; }

    /// <summary>
    /// The entry id
    /// </summary>
    long Id { get; set; }

    /// <summary>
    /// Whether it has been invalidated
    /// </summary>
    bool IsDeleted { get; set; }

    /// <summary>
    /// Kept beside DateModifiedUtc. IsDeleted marks a soft delete that FindBy, GetAll, Last and
    /// Search skip unless includeDeleted is set.
    /// </summary>
    long ModifiedById { get; set; }

    /// <summary>
    /// A unique name (label) that identifies this data
    /// </summary>
    string Name { get; set; }
}
