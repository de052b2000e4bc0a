Ext.define('$appnamespace$', {
    extend: 'Ext.panel.Panel',
    xtype: '$safeitemnamelower$',
    controller: '$safeitemnamelower$',
    viewModel: {
        type: '$safeitemnamelower$'
    },
    bind: {
        title: '{name}'
    }
});
