// LitePrint's resource folder, the stand-in printer and the list caches are process-wide: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
